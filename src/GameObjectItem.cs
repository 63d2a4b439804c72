/*
 * Shows one static map object and reacts to balls hitting it. SetData links the data back to this
 * item, then gives the object and shadow renderers the same sprite and fits the polygon collider
 * to the object type. On a ball collision the item plays the hit sound and a red block-explosion
 * effect at the first contact point. PlayBigballEffect restarts the BigballCollision animation.
 */
using UnityEngine;

public class GameObjectItem : MonoBehaviour
{
    public SpriteRenderer m_spriteObject = null;
    public SpriteRenderer m_spriteShadow = null;
    public PolygonCollider2D m_polyCollider = null;
    private GameObjectData m_objectData = null;
    public Animator m_animBlock = null;

    public void PlayBigballEffect()
    {
        m_animBlock.Play("BigballCollision", -1, 0.0f);
    }

    void OnCollisionEnter2D(Collision2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_OBJECT);

            // Only the first contact point is used, and an empty contact list shows no effect.
            if (o.contacts.Length > 0)
            {
                ShowCollisionEffect(o.contacts[0].point);
            }
        }
    }

    void ShowCollisionEffect(Vector3 position)
    {
        // The effect is placed at z 60, whatever the contact's z.
        position.z = 60.0f;
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, position);
    }

    /*--------------------------------------------------------------------------------------
    * SetData : 데이터 설정 함수
    --------------------------------------------------------------------------------------*/
    public void SetData(GameObjectData objectData)
    {
        m_objectData = objectData;
        m_objectData.objectItem = this;

        SetSprite();
    }
    /*--------------------------------------------------------------------------------------
    * SetSprite : 담벼락의 스프라이트 설정
    --------------------------------------------------------------------------------------*/
    private void SetSprite()
    {
        // Both renderers get the same image; here only the offset below tells the shadow apart.
        m_spriteObject.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Object, m_objectData.imageName);
        m_spriteShadow.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Object, m_objectData.imageName);
        Vector3 vecLocal = GetSpriteLocalPosition(m_objectData.objectType);
        m_spriteObject.transform.localPosition = vecLocal;
        // The shadow sits 0.15 right, 0.15 down and 1 unit along z from the sprite, so (0, -0.2,
        // 0) becomes (0.15, -0.35, 1).
        vecLocal += new Vector3(0.15f, -0.15f, 1.0f);
        m_spriteShadow.transform.localPosition = vecLocal;

        // The outline follows the object type. GetPolygonPoint returns null for types outside its
        // switch.
        m_polyCollider.points = GetPolygonPoint(m_objectData.objectType);
    }
    /*--------------------------------------------------------------------------------------
    * GetSpriteLocalPosition : 스프라이트의 로컬 포지션 반환
    --------------------------------------------------------------------------------------*/
    private Vector3 GetSpriteLocalPosition(OBJECT_TYPE type)
    {
        // STEELGRAY's outline spans y -0.2..0.2 and is centred at 0. Every other shape spans
        // -0.6..0.2 with its centre at -0.2, so its sprite moves down 0.2 to match.
        return (type == OBJECT_TYPE.STEELGRAY) ? Vector3.zero : new Vector3(0.0f, -0.2f, 0.0f);
    }
    /*--------------------------------------------------------------------------------------
    * GetPolygonPoint : 폴리곤 콜라이더의 포지션 값을 반환
    --------------------------------------------------------------------------------------*/
    private Vector2[] GetPolygonPoint(OBJECT_TYPE type)
    {
        // Points are local to the collider, and every shape spans x -0.4..0.4, a width of 0.8.
        Vector2[] arrayPoint = null;
        switch (type)
        {
            case OBJECT_TYPE.STEELGRAY:
                arrayPoint = new Vector2[4];
                arrayPoint[0] = new Vector2(-0.4f, 0.2f);
                arrayPoint[1] = new Vector2(0.4f, 0.2f);
                arrayPoint[2] = new Vector2(0.4f, -0.2f);
                arrayPoint[3] = new Vector2(-0.4f, -0.2f);
                break;
            case OBJECT_TYPE.HEXAGON:
                arrayPoint = new Vector2[6];
                // The hexagon has flat edges at y -0.6 and 0.2 and is widest at y -0.2.
                arrayPoint[0] = new Vector2(-0.2f, -0.6f);
                arrayPoint[1] = new Vector2(0.2f, -0.6f);
                arrayPoint[2] = new Vector2(0.4f, -0.2f);
                arrayPoint[3] = new Vector2(0.2f, 0.2f);
                arrayPoint[4] = new Vector2(-0.2f, 0.2f);
                arrayPoint[5] = new Vector2(-0.4f, -0.2f);
                break;
            // The four triangles are halves of the same 0.8-by-0.8 box, each missing one corner.
            // TRIANGLE1 lacks the top-left corner, TRIANGLE2 the top-right, TRIANGLE3 the
            // bottom-left and TRIANGLE4 the bottom-right.
            case OBJECT_TYPE.TRIANGLE1:
                arrayPoint = new Vector2[3];
                arrayPoint[0] = new Vector2(-0.4f, -0.6f);
                arrayPoint[1] = new Vector2(0.4f, -0.6f);
                arrayPoint[2] = new Vector2(0.4f, 0.2f);
                break;
            case OBJECT_TYPE.TRIANGLE2:
                arrayPoint = new Vector2[3];
                arrayPoint[0] = new Vector2(-0.4f, -0.6f);
                arrayPoint[1] = new Vector2(0.4f, -0.6f);
                arrayPoint[2] = new Vector2(-0.4f, 0.2f);
                break;
            case OBJECT_TYPE.TRIANGLE3:
                arrayPoint = new Vector2[3];
                arrayPoint[0] = new Vector2(-0.4f, 0.2f);
                arrayPoint[1] = new Vector2(0.4f, -0.6f);
                arrayPoint[2] = new Vector2(0.4f, 0.2f);
                break;
            case OBJECT_TYPE.TRIANGLE4:
                arrayPoint = new Vector2[3];
                arrayPoint[0] = new Vector2(-0.4f, 0.2f);
                arrayPoint[1] = new Vector2(-0.4f, -0.6f);
                arrayPoint[2] = new Vector2(0.4f, 0.2f);
                break;
            // FIRE fills the whole 0.8-by-0.8 box, twice the height of STEELGRAY.
            case OBJECT_TYPE.FIRE:
                arrayPoint = new Vector2[4];
                arrayPoint[0] = new Vector2(-0.4f, 0.2f);
                arrayPoint[1] = new Vector2(0.4f, 0.2f);
                arrayPoint[2] = new Vector2(0.4f, -0.6f);
                arrayPoint[3] = new Vector2(-0.4f, -0.6f);
                break;
            // An unlisted type leaves the array null.
            default:
                break;

        }
        return arrayPoint;
    }
}

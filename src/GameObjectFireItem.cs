/*
 * On a ball collision, plays the object hit sound and shows a red block-explosion effect at the
 * first contact point, placed at z 60. PlayBigballEffect restarts the BigballCollision animation
 * from its first frame.
 */
using UnityEngine;

public class GameObjectFireItem : MonoBehaviour
{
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

            if (o.contacts.Length > 0)
            {
                ShowCollisionEffect(o.contacts[0].point);
            }
        }
    }

    void ShowCollisionEffect(Vector3 position)
    {
        position.z = 60.0f;
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, position);
    }
}

/*
 * Ties a meteor's data record to its scene object. When a ball or bullet collides with it, the
 * item plays the meteor sound and passes the data to the game manager's CollisionMeteor.
 */
using UnityEngine;

public class GameMeteorItem : MonoBehaviour
{
    private GameMeteorData m_meteorData = null;
    public Animator m_animBlock = null;

    public void PlayBigballEffect()
    {
        m_animBlock.Play("BigballCollision", -1, 0.0f);
    }

    public void SetData(GameMeteorData meteorData)
    {
        m_meteorData = meteorData;
        // The back-reference lets anyone holding the data reach this scene item.
        m_meteorData.meteorItem = this;
    }

    void OnCollisionEnter2D(Collision2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball") || o.gameObject.layer == LayerMask.NameToLayer("bullet"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_METEOR);
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().CollisionMeteor(m_meteorData);
        }
    }
}

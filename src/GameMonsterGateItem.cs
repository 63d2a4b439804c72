/*
 * A monster gate that spawns monsters. Most gate types spawn on a timer while a game is playing,
 * but types 5 and 6 spawn only when a ball hits them. SetData links the gate data back to this
 * object and sets its sprite, and the number of live monsters caps spawning.
 */
using UnityEngine;

public class GameMonsterGateItem : MonoBehaviour
{
    public SpriteRenderer m_spriteGate;

    public Animator m_animBlock;

    private GameMonsterGateData m_gateData;

    public void PlayBigballEffect()
    {
        m_animBlock.Play("BigballCollision", -1, 0f);
    }

    public void SetData(GameMonsterGateData gateData)
    {
        m_gateData = gateData;
        m_gateData.gateItem = this;
        SetSprite();
    }

    private void SetSprite()
    {
        m_spriteGate.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Monster, m_gateData.imageName);
    }

    void Update()
    {
        // && binds tighter than ||, so this reads: not PvP while PvE is playing, or PvP while PvP
        // is playing.
        if (Singleton<DataManager>.Instance.ingame.isPVP == false && CommonData.m_pveState == PVE_GAME_STATE.PLAY || Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY)
        {
            CheckSpwantime(Time.deltaTime);
        }
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, transform.position);

            if (m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_5 || m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_6)
            {
                CreateMonster();
            }
        }

        // The sound plays on every collision, not only on balls.
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_MONSTER_GATE);
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, transform.position);

            if (m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_5 || m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_6)
            {
                CreateMonster();
            }
        }

        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_MONSTER_GATE);
    }

    private void CheckSpwantime(float deltaTime)
    {
        if (m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_5 || m_gateData.gateType == MONSTER_GATE_TYPE.MONSTER_GATE_6)
        {
            return;
        }

        // The countdown is kept in the gate data object, not in this component.
        m_gateData.remainSpwanTime -= deltaTime;

        if (m_gateData.remainSpwanTime <= 0)
        {
            // The next spawn comes 3 to 7 seconds later; the float Random.Range can return either
            // end.
            m_gateData.remainSpwanTime = Random.Range(3f, 7f);
            CreateMonster();
        }
    }

    private void CreateMonster()
    {
        // Nothing spawns once the live monster list reaches BaseData.maxMonster, but an expired
        // timer is still reset.
        if (Singleton<DataManager>.Instance.ingame.listMonsterData.Count < BaseData.maxMonster)
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.SPWAN_MONSTER);
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().CreateMonster(m_gateData.spwanMonster, transform.position);
        }
    }
}

/*
 * Runs one pooled monster on screen. SetData links the data, pops a sprite and a translucent
 * shadow of the matching type from the pool, fills the HP bar and starts a random drift at
 * moveSpeed. A countdown picks a new random heading every 1 to 8 seconds, and every collision also
 * picks a new heading biased by the contact normals. Hits from balls, bullets or lightning cost
 * one HP each. They shake the sprite while HP remains and pass the data to the game manager's
 * BreakMonster at zero. Touching the bar breaks it during play, and Release returns both visuals
 * to their type's pool.
 */
using System.Collections;
using UnityEngine;

public class GameMonsterItem : MonoBehaviour
{
    public Transform m_transRootMonster = null;
    public Rigidbody2D m_rigi2D = null;
    public HpBar m_hpBar = null;

    /// <summary>
    /// The visible monster object popped from the pool. ShakeMonster moves only this one, so the
    /// shadow stays put during a shake.
    /// </summary>
    private MonsterBase m_monsterSprite = null;
    /// <summary>
    /// A second pooled instance of the same type, tinted by SetShadow and offset behind the sprite.
    /// </summary>
    private MonsterBase m_monsterShadow = null;
    private GameMonsterData m_monsterData = null;
    /// <summary>
    /// Seconds left before the next random heading. Every ChangeVelocity call resets it to a random
    /// 1 to 8 seconds.
    /// </summary>
    private float m_changeTime = 0.0f;
    /*--------------------------------------------------------------------------------------
    * 몬스터 : Update
    --------------------------------------------------------------------------------------*/
    private void Update()
    {
        CheckChangeDirection();
    }
    /*--------------------------------------------------------------------------------------
    * CheckChangeDirection : 몬스터가 움직일 방향을 변경합니다.
    --------------------------------------------------------------------------------------*/
    private void CheckChangeDirection()
    {
        // Counts down by frame time, so with a draw of 3.5 s the heading changes about 3.5 s later
        // unless a collision resets the timer first.
        m_changeTime -= Time.deltaTime;
        if (m_changeTime < 0.0f)
        {
            // The full -1..1 range on both axes allows any direction.
            ChangeVelocity(-1, 1, -1, 1);
        }
    }
    /*--------------------------------------------------------------------------------------
    * Release : 몬스터의 사용을 종료합니다.
    --------------------------------------------------------------------------------------*/
    public void Release()
    {
        // Must mirror GetMonsterObject's type switch so each object goes back to the pool it came
        // from. A type outside the seven cases pushes nothing.
        switch (m_monsterData.type)
        {
            case MONSTER_TYPE.MONSTER_001: MonoSingleton<PoolingManager>.Instance.PushItem<Monster001>((Monster001)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster001>((Monster001)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_002: MonoSingleton<PoolingManager>.Instance.PushItem<Monster002>((Monster002)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster002>((Monster002)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_003: MonoSingleton<PoolingManager>.Instance.PushItem<Monster003>((Monster003)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster003>((Monster003)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_004: MonoSingleton<PoolingManager>.Instance.PushItem<Monster004>((Monster004)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster004>((Monster004)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_005: MonoSingleton<PoolingManager>.Instance.PushItem<Monster005>((Monster005)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster005>((Monster005)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_006: MonoSingleton<PoolingManager>.Instance.PushItem<Monster006>((Monster006)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster006>((Monster006)m_monsterShadow); break;
            case MONSTER_TYPE.MONSTER_007: MonoSingleton<PoolingManager>.Instance.PushItem<Monster007>((Monster007)m_monsterSprite); MonoSingleton<PoolingManager>.Instance.PushItem<Monster007>((Monster007)m_monsterShadow); break;
            default: break;
        }
    }
    /*--------------------------------------------------------------------------------------
    * SetData : 몬스터 데이터 설정
    --------------------------------------------------------------------------------------*/
    public void SetData(GameMonsterData monsterData)
    {
        // Store and back-link first, since every step below reads m_monsterData.
        m_monsterData = monsterData;
        m_monsterData.monsterItem = this;
        // A one-hit monster shows no bar; maxHP 3 shows it.
        m_hpBar.gameObject.SetActive(m_monsterData.maxHP > 1);

        // Order matters: both visuals need the type, and PlayAppearEffect at the end needs
        // m_monsterSprite to exist.
        SetMonster();
        SetMonsterShadow();
        SetHP();
        // Starts the monster moving at once and arms the direction timer.
        ChangeVelocity(-1, 1, -1, 1);

        m_monsterSprite.PlayAppearEffect();
    }
    /*--------------------------------------------------------------------------------------
    * SetMonster : 몬스터를 만듭니다.
    --------------------------------------------------------------------------------------*/
    private void SetMonster()
    {
        // Needs a type among GetMonsterObject's seven cases, the only ones that return an object.
        m_monsterSprite = GetMonsterObject();
        // Centred under the root with no rotation and unit scale; ShakeMonster offsets from and
        // returns to this zero position.
        m_monsterSprite.transform.SetParent(m_transRootMonster);
        m_monsterSprite.transform.localPosition = Vector3.zero;
        m_monsterSprite.transform.localEulerAngles = Vector3.zero;
        m_monsterSprite.transform.localScale = Vector3.one;
    }
    /*--------------------------------------------------------------------------------------
    * SetMonsterShadow : 몬스터 그림자를 설정합니다.
    --------------------------------------------------------------------------------------*/
    private void SetMonsterShadow()
    {
        m_monsterShadow = GetMonsterObject();
        m_monsterShadow.transform.SetParent(m_transRootMonster);
        // Shifted 0.15 right and 0.15 down and 1 unit along z, the same offset GameObjectItem
        // gives its shadow sprite.
        m_monsterShadow.transform.localPosition = new Vector3(0.15f, -0.15f, 1.0f);
        m_monsterShadow.transform.localEulerAngles = Vector3.zero;
        m_monsterShadow.transform.localScale = Vector3.one;
        // Turns this copy into a translucent black silhouette.
        m_monsterShadow.SetShadow();
    }
    /*--------------------------------------------------------------------------------------
    * SetHP : 체력바를 설정합니다.
    --------------------------------------------------------------------------------------*/
    private void SetHP()
    {
        // Passes the fraction left, so hp 2 of maxHP 4 gives 0.5.
        m_hpBar.SetHp((float)m_monsterData.hp / (float)m_monsterData.maxHP);
    }
    /*--------------------------------------------------------------------------------------
    * GetMonsterObject : 몬스터 오브젝트를 반환합니다.
    --------------------------------------------------------------------------------------*/
    private MonsterBase GetMonsterObject()
    {
        // Each call pops a fresh object, so the sprite and shadow are separate instances that
        // Release must both push back.
        switch (m_monsterData.type)
        {
            case MONSTER_TYPE.MONSTER_001: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster001>();
            case MONSTER_TYPE.MONSTER_002: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster002>();
            case MONSTER_TYPE.MONSTER_003: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster003>();
            case MONSTER_TYPE.MONSTER_004: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster004>();
            case MONSTER_TYPE.MONSTER_005: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster005>();
            case MONSTER_TYPE.MONSTER_006: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster006>();
            case MONSTER_TYPE.MONSTER_007: return MonoSingleton<PoolingManager>.Instance.PopItem<Monster007>();
            default: return null;
        }
    }
    /*--------------------------------------------------------------------------------------
    * OnCollisionEnter2D : 공과 몬스터가 충돌하였을 때 실행되는 함수
    --------------------------------------------------------------------------------------*/
    void OnCollisionEnter2D(Collision2D o)
    {
        // Only these three layers cost HP; other colliders still change the heading at the end.
        if (o.gameObject.layer == LayerMask.NameToLayer("ball") ||
            o.gameObject.layer == LayerMask.NameToLayer("bullet") ||
            o.gameObject.layer == LayerMask.NameToLayer("lightning"))
        {
            // Every qualifying contact removes exactly one HP, whatever hit.
            m_monsterData.hp--;
            SetHP();

            // At zero or below the monster explodes, and there is no shake because it is being
            // broken.
            if (m_monsterData.hp <= 0)
            {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.EXPLOSION_MONSTER);
                MonoSingleton<BrickGameManager>.Instance.GetGameManager().BreakMonster(m_monsterData);
            }
            else
            {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_MONSTER);
                // The shake is aimed away from the object that hit.
                CollisionEffect(o.transform);
            }
        }
        // Runs for every collision, damaging or not, and also restarts the wander timer through
        // ChangeVelocity.
        CalculateMoveDirection(o.contacts);
    }
    /*--------------------------------------------------------------------------------------
    * OnTriggerEnter2D : 몬스터와 바가 트리거 되었을때 실행되는 함수
    --------------------------------------------------------------------------------------*/
    void OnTriggerEnter2D(Collider2D o)
    {
        // The bar breaks the monster regardless of remaining HP.
        if (o.gameObject.layer == LayerMask.NameToLayer("bar"))
        {
            // Contact counts only while either the PvE or the PvP state is PLAY; in any other
            // state the bar passes through with no effect.
            if (CommonData.m_pveState == PVE_GAME_STATE.PLAY || CommonData.m_pvpState == PVP_GAME_STATE.PLAY)
            {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.EXPLOSION_MONSTER);
                MonoSingleton<BrickGameManager>.Instance.GetGameManager().BreakMonster(m_monsterData);
            }
        }
    }
    /*--------------------------------------------------------------------------------------
    * CalculateMoveDirection : 몬스터가 이동할 방향을 정한다.
    --------------------------------------------------------------------------------------*/
    private void CalculateMoveDirection(ContactPoint2D[] collisionPoint)
    {
        // Starts from the full -1..1 range per axis; each contact normal then closes off one half
        // of an axis.
        float minX = -1, minY = -1, maxX = 1, maxY = 1;
        for (int i = 0, count = collisionPoint.Length; i < count; i++)
        {
            // A normal of (1, 0) sets minX to 0, so x is drawn from 0..1, the sign of the normal's
            // x. A normal of (0, -1) sets maxY to 0, so y is drawn from -1..0.
            minX = collisionPoint[i].normal.x > 0 ? 0 : minX;
            maxX = collisionPoint[i].normal.x < 0 ? 0 : maxX;
            minY = collisionPoint[i].normal.y > 0 ? 0 : minY;
            maxY = collisionPoint[i].normal.y < 0 ? 0 : maxY;
        }
        // If normals of both signs appear on one axis, that axis narrows to 0..0 and the move runs
        // along the other axis only. If both axes narrow, the velocity becomes zero until the
        // timer picks again.
        ChangeVelocity(minX, maxX, minY, maxY);
    }
    /*--------------------------------------------------------------------------------------
    * ChangeVelocity : 몬스터의 움직이는 방향을 변경한다.
    --------------------------------------------------------------------------------------*/
    private void ChangeVelocity(float minX, float maxX, float minY, float maxY)
    {
        // Normalizing fixes the speed at moveSpeed for any nonzero draw, so (0.3, -0.4) becomes
        // (0.6, -0.8) times moveSpeed.
        m_rigi2D.velocity = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY)).normalized * m_monsterData.moveSpeed;
        // Every velocity change restarts the wander countdown.
        m_changeTime = Random.Range(1.0f, 8.0f);
    }
    /*--------------------------------------------------------------------------------------
    * CollisionEffect : 몬스터가 공에 맞을 때 재생되는 이펙트
    --------------------------------------------------------------------------------------*/
    private void CollisionEffect(Transform other)
    {
        // The angle runs from the hitter to the monster, so the shake points away from the hit. A
        // ball directly to the left gives angle 0 and an offset of (0.1, 0, 0).
        float angle = GetAngle(other.position, transform.position);
        float radian = GetRadianFromAngle(angle);
        Vector3 position = GetShakePosition(radian, 0.1f);

        StartCoroutine(ShakeMonster(position));
    }
    /*--------------------------------------------------------------------------------------
    * GetAngle : 두점의 각도를 반환
    --------------------------------------------------------------------------------------*/
    private float GetAngle(Vector2 from, Vector2 to)
    {
        float nLengthX = to.x - from.x;
        float nLengthY = to.y - from.y;

        // Atan2 of the y and x differences, converted to degrees within -180..180.
        return Mathf.Atan2(nLengthY, nLengthX) * Mathf.Rad2Deg;
    }
    /*--------------------------------------------------------------------------------------
    * GetRadianFromAngle
    --------------------------------------------------------------------------------------*/
    private float GetRadianFromAngle(float angle)
    {
        return Mathf.Deg2Rad * angle;
    }
    /*--------------------------------------------------------------------------------------
    * GetShakePosition
    --------------------------------------------------------------------------------------*/
    private Vector3 GetShakePosition(float radian, float distance)
    {
        // Cosine and sine give a unit direction, which is scaled to distance.
        return new Vector3(distance * Mathf.Cos(radian), distance * Mathf.Sin(radian), 0.0f);
    }
    /*--------------------------------------------------------------------------------------
    * IEnumerator ShakeMonster : 몬스터 흔들리기
    --------------------------------------------------------------------------------------*/
    IEnumerator ShakeMonster(Vector3 target)
    {
        // Ten times frame time makes each half take about 0.1 s. Lerp clamps t, so a step past 1
        // lands exactly on target.
        float time = 0.0f;
        while (time < 1.0f)
        {
            time += Time.deltaTime * 10.0f;
            m_monsterSprite.transform.localPosition = Vector3.Lerp(Vector3.zero, target, time);
            yield return null;
        }

        // The second half brings the sprite back to the zero local position set in SetMonster.
        time = 0.0f;
        while (time < 1.0f)
        {
            time += Time.deltaTime * 10.0f;
            m_monsterSprite.transform.localPosition = Vector3.Lerp(target, Vector3.zero, time);
            yield return null;
        }
    }
}

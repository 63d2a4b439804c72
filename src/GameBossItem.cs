/*
 * Drives one boss on the board. It pulls the boss visual from the pool by type, moves the boss
 * horizontally at the data's speed, and bounces it off walls. Hits from balls, bullets and
 * lightning are counted against HP, and the HP bar is kept in step. At zero HP it hands the boss
 * data to the active game manager's BreakBoss, and BOSS_003 bosses also spawn MONSTER_007 monsters
 * from time to time. SetData must run before Update, Release or SetTransparent, because all of
 * them read the data or the visual it sets.
 */
using UnityEngine;

public class GameBossItem : MonoBehaviour
{
    public Transform        m_transRootMonster;
    public Rigidbody2D      m_rigi2D;
    public HpBar            m_hpBar;

    /// <summary>
    /// The pooled visual popped in SetBoss; Release pushes it back under the same concrete type.
    /// </summary>
    BossBase                m_bossImage;
    GameBossData            m_bossData;

    public void Release()
    {
    	// Each case pushes to the same concrete pool that GetBossObject popped from for that type.
    	switch( m_bossData.type )
    	{
    		case BOSS_TYPE.BOSS_001:
    			PoolingManager.Instance.PushItem<Boss001>( (Boss001)m_bossImage );
    			break;
			case BOSS_TYPE.BOSS_002:
				PoolingManager.Instance.PushItem<Boss002>( (Boss002)m_bossImage );
				break;
			case BOSS_TYPE.BOSS_003:
				PoolingManager.Instance.PushItem<Boss003>( (Boss003)m_bossImage );
				break;
			case BOSS_TYPE.BOSS_004:
				PoolingManager.Instance.PushItem<Boss004>( (Boss004)m_bossImage );
				break;
		}
    }

    public void SetData( GameBossData bossData )
    {
    	SoundManager.Instance.PlayEffectSound( SoundManager.SOUND_EFFECT_TYPE.SPWAN_BOSS );
    	m_bossData 	= bossData;

    	// Back-link that lets GameBossManager reach this item from the data in BreakBoss and
    	// RemoveBoss.
    	m_bossData.bossItem = this;

    	SetBoss();
    	SetHpBar();

    	SetTransparent( 1 );

    	// The boss starts left or right with equal odds, because the integer Range(0, 2) returns 0
    	// or 1.
    	m_rigi2D.velocity = new Vector2( Random.Range( 0, 2 ) == 0 ? -1 : 1, 0 ).normalized * m_bossData.moveSpeed;
    }

    public void StopBoss()
    {
    	m_rigi2D.velocity = Vector2.zero;
    }

    public void SetTransparent( float value )
    {
    	m_bossImage.SetTransparent( value );
    }

    void SetBoss()
    {
		m_bossImage = GetBossObject();
		
		m_bossImage.transform.SetParent( m_transRootMonster );
		m_bossImage.transform.localPosition 	= Vector3.zero;
		m_bossImage.transform.localEulerAngles 	= Vector3.zero;
		m_bossImage.transform.localScale		= Vector3.one;
    }

    BossBase GetBossObject()
    {
    	switch( m_bossData.type )
    	{
    		case BOSS_TYPE.BOSS_001:
    			return PoolingManager.Instance.PopItem<Boss001>();
			case BOSS_TYPE.BOSS_002:
				return PoolingManager.Instance.PopItem<Boss002>();
			case BOSS_TYPE.BOSS_003:
				return PoolingManager.Instance.PopItem<Boss003>();
			case BOSS_TYPE.BOSS_004:
				return PoolingManager.Instance.PopItem<Boss004>();
			// A type without a case yields no visual.
			default:
				return null;
		}
    }

    void OnCollisionEnter2D( Collision2D o )
    {
    	if( o.gameObject.layer == LayerMask.NameToLayer( "ball" ) ||
    		o.gameObject.layer == LayerMask.NameToLayer( "bullet" ) ||
    		o.gameObject.layer == LayerMask.NameToLayer( "lightning" ) )
    	{
    		SoundManager.Instance.PlayEffectSound( SoundManager.SOUND_EFFECT_TYPE.COLLISION_BOSS );
	    	m_bossData.hp--;

	    	// On the killing hit the bar is updated before BreakBoss so it hides at zero, and no
	    	// hit effect plays.
	    	if( m_bossData.hp <= 0 )
	    	{
	    		SetHpBar();
	            BrickGameManager.Instance.GetGameManager().BreakBoss( m_bossData );
	    	}
	    	else
	    	{
	    		if( o.contacts.Length > 0 )
				{
					ShowCollisionEffect( o.contacts[0].point );
				}

				SetHpBar();
	    	}
	    }
    	else if( o.gameObject.layer == LayerMask.NameToLayer( "wall" ) )
		{
			ChangeVelocity( o );
		}
    }

    void ShowCollisionEffect( Vector3 position )
    {
    	// A fixed depth of 60 for the hit effect.
    	position.z	= 60;

		GameEffectManager.Instance.ShowExplosionWallEffect( position );
    }

    void CalculateMoveDirection( ContactPoint2D[] collisionPoint )
    {
    	float minX = -1;
    	float minY = -1;
    	float maxX 	= 1;
    	float maxY 	= 1;

		for( int i = 0, max = collisionPoint.Length;i < max;i++ )
		{
			minX 	= collisionPoint[i].normal.x > 0 ? 0 : minX;
			maxX	= collisionPoint[i].normal.x < 0 ? 0 : maxX;

			minY	= collisionPoint[i].normal.y > 0 ? 0 : minY;
			maxY	= collisionPoint[i].normal.y < 0 ? 0 : maxY;
		}
    }

    void ChangeVelocity( Collision2D o )
    {
		// The boss heads away from the wall: if it sits right of the wall's position it moves
		// right (+1), otherwise left, and any vertical speed is reset to 0.
		m_rigi2D.velocity = new Vector2( transform.position.x > o.transform.position.x ? 1 : -1, 0 ).normalized * m_bossData.moveSpeed;
    }

    void SetHpBar()
    {
    	// Uses the fraction of max HP; for example, 3 of 10 gives 0.3. The bar hides once HP is 0
    	// or below.
    	m_hpBar.SetHp( (float)m_bossData.hp / (float)m_bossData.maxHp );
    	m_hpBar.gameObject.SetActive( m_bossData.hp > 0 );
    }

    void Update()
    {
    	CheckSpwantime( Time.deltaTime );
    }

    /// <param name="deltaTime">Delta time.</param>
    void CheckSpwantime( float deltaTime )
    {
    	// Only BOSS_003 spawns monsters; every other type returns at once.
    	if( m_bossData.type != BOSS_TYPE.BOSS_003 )
    	{
    		return;
    	}

    	m_bossData.spwanMonsterTime	-= deltaTime;

    	if( m_bossData.spwanMonsterTime <= 0 )
    	{
    		// The next spawn comes 10 to 20 seconds later.
    		m_bossData.spwanMonsterTime = Random.Range( 10f, 20f );
    		
    		CreateMonster();
    	}
    }

    void CreateMonster()
    {
    	// Makes up to three MONSTER_007 monsters at the boss position; each of the three tries is
    	// skipped unless the monster list holds fewer than 10.
    	for( int i = 0;i < 3;i++ )
    	{
    		if( DataManager.Instance.ingame.listMonsterData.Count < 10 )
    		{
    			BrickGameManager.Instance.GetGameManager().CreateMonster( MONSTER_TYPE.MONSTER_007, transform.position );
			}
		}
    }
}

/*
 * Spawns one pooled GameBossItem for each entry in the in-game boss data list and later sends them
 * back to the pool. When a boss is broken, it stops the boss and passes the data to
 * ControlManager.Instance.ingameBoss. It then plays about two seconds of staged explosions that
 * fade the boss before removing it. SetBaseData, SetGame and Release are the outside hooks, and
 * Release sends back every boss still linked from its data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameBossManager : MonoBehaviour
{
    List<GameBossItem>	m_listBossItem	= new List<GameBossItem>();

    public void Init()
    {
        
    }

    public void SetBaseData()
    {
        SetSize();
    }

    public void SetGame()
    {
        CreateBoss();
    }

    public void EndGame()
    {
        
    }

    public void Release()
    {
        ResetItem();
    }

    void ResetItem()
    {
        // Walks the data list rather than m_listBossItem, so it depends on each entry's bossItem
        // link.
        for( int i = 0, max = DataManager.Instance.ingame.listBossData.Count; i < max; i++ )
        {
            RemoveBoss( DataManager.Instance.ingame.listBossData[i] );
        }
        m_listBossItem.Clear();
    }

    void SetSize()
    {
        transform.localScale = new Vector3( 9f / DataManager.Instance.ingame.mapWidth, 9f / DataManager.Instance.ingame.mapWidth, 1f );
    }

    void CreateBoss()
    {
        for( int i = 0, max = DataManager.Instance.ingame.listBossData.Count; i < max; i++ )
        {
    		GameBossItem item	= PoolingManager.Instance.PopItem<GameBossItem>();
    		
    		item.transform.SetParent( transform );
    		item.transform.localPosition 	= Vector3.zero;
    		item.transform.localEulerAngles = Vector3.zero;
    		item.transform.localScale 		= Vector3.one;
    		
    		item.SetData( DataManager.Instance.ingame.listBossData[i] );
    		
    		m_listBossItem.Add( item );
		}
    }

    public void BreakBoss( GameBossData bossData )
    {
    	ControlManager.Instance.ingameBoss.BreakeBoss( bossData );
    	bossData.bossItem.StopBoss();
    	StartCoroutine( ShowBossDestroyEffect( bossData ) );
    }

    public void RemoveBoss( GameBossData bossData )
    {
        // Data that was never given an item has nothing to release.
        if( bossData.bossItem == null )
        {
            return;
        }

    	// The item first returns its visual to that visual's pool, then goes back to the pool
    	// itself.
    	bossData.bossItem.Release();
    	PoolingManager.Instance.PushItem( bossData.bossItem );
    }

    IEnumerator ShowBossDestroyEffect( GameBossData bossData )
    {
    	Vector3 bossPosi	= bossData.bossItem.transform.position;
    	// Ten steps of 0.2 seconds each give about two seconds of explosions.
    	int count			= 10;

    	while( count > 0 )
    	{
    		// Spreads the bursts around the boss. Count 10 gives 10 % 3 = 1, so the angle falls
    		// between 120 and 220 degrees; count 9 gives 0 to 100, and count 8 gives 240 to 340.
    		float minAngle	= count % 3 * 120;
    		float angle		= Random.Range( minAngle, minAngle + 100 );
    		float range		= Random.Range( 0.5f, 1.3f );

            SoundManager.Instance.PlayEffectSound( SoundManager.SOUND_EFFECT_TYPE.EXPLOSION_MONSTER );
    		ShowExplosionBoss( bossPosi + GetRandomPosi( range, angle ), count / 3f );
    		// The boss fades from 1.0 at count 10 down to 0.1 at count 1 before it is removed.
    		bossData.bossItem.SetTransparent( count / 10f );
    		
    		yield return new WaitForSeconds( 0.2f );

    		count--;
    	}

    	RemoveBoss( bossData );
    }

    void ShowExplosionBoss( Vector3 position, float scale )
    {
    	position.z = 60;

		GameEffectManager.Instance.ShowExplosionBossEffect( position );
    }

    float GetRadianFromAngle( float angle )
    {
    	return Mathf.Deg2Rad * angle;
    }

    Vector3 GetRandomPosi( float range, float angle )
    {
    	float radian = GetRadianFromAngle( angle );

    	// Turns a range and an angle in degrees into an x,y offset; for example, range 1 at 90
    	// degrees gives (0, 1).
    	return new Vector3( range * Mathf.Cos( radian ), range * Mathf.Sin( radian ), -10 );
    }
}

/*
 * Schedules dropships during play. Each cycle lasts BaseData.dropshipAppearTime seconds and shows
 * at most one dropship at a random moment within it. Shown ships stay in a list until their
 * completion callback or Release sends them back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropshipManager : MonoBehaviour
{
	bool					m_isShowDropship;
	float					m_nextCheckTime;
	float					m_showDropshipTime;
	List<Dropship>			m_listDropship = new List<Dropship>();

	void Update()
	{
		// Both timers advance only while the current mode is in PLAY, so a pause stretches the
		// schedule.
		if( ( !DataManager.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PLAY ) ||
			( DataManager.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY ) )
		{
			m_nextCheckTime		-= Time.deltaTime;
			m_showDropshipTime	-= Time.deltaTime;

			if( m_nextCheckTime <= 0 )
			{
				SetDropshipTime();
			}

			// m_isShowDropship limits each cycle to one ship; SetDropshipTime clears it when the
			// next cycle starts.
			if( m_showDropshipTime <= 0 && !m_isShowDropship )
			{
				ShowDropship();
			}
		}
	}

	public void SetBaseData()
	{
		
	}

	public void SetGame()
	{
		SetDropshipTime();
	}

	public void EndGame()
	{
		Release();
	}

	public void DeadGame()
	{
        Release();
	}

    public void Release()
    {
        // RemoveDropship takes the first entry out of the list on each pass, so the loop ends once
        // the list is empty.
        while( m_listDropship.Count > 0 )
        {
            RemoveDropship( m_listDropship[0] );
        }
    }

	void SetSize()
	{
		transform.localScale = new Vector3( 9f / DataManager.Instance.ingame.mapWidth, 9f / DataManager.Instance.ingame.mapWidth, 1f );
	}

	void SetDropshipTime()
	{
		m_isShowDropship	= false;
		// For example, with an appear time of 10, the ship shows somewhere between 0 and 10
		// seconds into the cycle.
		m_showDropshipTime	= Random.Range( 0f, BaseData.dropshipAppearTime );
		m_nextCheckTime		= BaseData.dropshipAppearTime;
	}

	void ShowDropship()
	{
		m_isShowDropship	= true;

		Dropship item = PoolingManager.Instance.PopItem<Dropship>();

		item.transform.SetParent( transform );
		// The ship starts at local x 9 and travels left until its world x drops below -9.
		item.transform.localPosition 	= new Vector3( 9f, 0f ,0f );
		item.transform.localEulerAngles	= Vector3.zero;
		item.transform.localScale		= Vector3.one;
		item.SetData();
		item.SetOnComplete( RemoveDropship );

		m_listDropship.Add( item );
	}

	void RemoveDropship( Dropship dropship )
	{
		m_listDropship.Remove( dropship );

		PoolingManager.Instance.PushItem<Dropship>( dropship );
	}
}

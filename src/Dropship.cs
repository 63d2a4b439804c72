/*
 * Moves a pooled dropship leftward and drops one to three items at random x positions as it passes
 * them. SetData picks and orders the drop points. Update moves the ship 2 units per second, fires
 * a drop each time it crosses the next point, and calls the completion callback whenever its x is
 * below -9. The sound is muted while the current mode is paused.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class Dropship : MonoBehaviour
{
	public AudioSource m_audioSound;

	UnityAction<Dropship> 		m_actionComplete;
	List<float>					m_listItemPosiX	= new List<float>();

	void OnEnable()
	{
		CommonData.m_eventChangePveState.AddListener( SetSound );

		SetSound();
	}

	void OnDisable()
	{
		CommonData.m_eventChangePveState.RemoveListener( SetSound );
	}

	public void SetData()
	{
		m_listItemPosiX.Clear();

		int randValue 	= Random.Range( 0, 100 );
		// A roll of 0–89 gives one drop (90%), 90–98 gives two (9%), and 99 gives three (1%).
		int maxCount	= randValue < 90 ? 1 : randValue < 99 ? 2 : 3;

		for( int i = 0;i < maxCount;i++ )
		{
			float 	posiX	= Random.Range( -2.5f, 2.5f );

			m_listItemPosiX.Add( posiX );
		}

		// Sorted in descending order so index 0 is the rightmost point, which the leftward-moving
		// ship reaches first.
		m_listItemPosiX.Sort();
		m_listItemPosiX.Reverse();
	}

	public void SetOnComplete( UnityAction<Dropship> actionComplete )
	{
		m_actionComplete = actionComplete;
	}

	void Close()
	{
		if( m_actionComplete != null )
		{
			m_actionComplete( this );
		}
	}

	void DropItem()
	{
		// Items drop only while the current mode is in PLAY, so a pass made during pause drops
		// nothing.
		if( ( !DataManager.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PLAY ) ||
			( DataManager.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY ) )
		{
			BrickGameManager.Instance.GetGameManager().CreateDropshipItem( transform.position );
		}
	}

	void Update()
	{
		transform.Translate( new Vector3( Time.deltaTime * -2, 0 ) );

		if( transform.position.x < -9 )
		{
			Close();
		}

		if( m_listItemPosiX.Count > 0 )
		{
			if( transform.position.x < m_listItemPosiX[0] )
			{
				m_listItemPosiX.RemoveAt( 0 );

				DropItem();
			}
		}
	}

	void SetSound()
	{
		m_audioSound.mute = ( !DataManager.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PAUSE ) ||
							( DataManager.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PAUSE );
	}
}

/*
 * Hands callers the PVP or PVE game manager, picked from the current in-game PVP flag on every
 * call, and shows or hides only that manager's object.
 */
using UnityEngine;

public class BrickGameManager : MonoSingleton<BrickGameManager>
{
	public GamePVEManager m_pveManager;
	public GamePVPManager m_pvpManager;

	public BaseGameManager GetGameManager()
	{
		if( DataManager.Instance.ingame.isPVP )
		{
			return m_pvpManager;
		}
		else
		{
			return m_pveManager;
		}
	}

	public void SetActiveGame( bool isActive )
	{
		if( DataManager.Instance.ingame.isPVP )
		{
			m_pvpManager.gameObject.SetActive( isActive );
		}
		else
		{
			m_pveManager.gameObject.SetActive( isActive );
		}
	}
}

/*
 * Carries one rescue to the mission UI. SetData stores the removal callback and registers the item
 * as an active effect. OnComplete adds one UI rescue, unregisters the item, then hands it back.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameRescueEffectItem : MonoBehaviour, IEffect
{
    #region private 파라미터
    private UnityAction<GameRescueEffectItem> m_actionRemove = null;
    #endregion

    public void SetData(UnityAction<GameRescueEffectItem> actionRemove)
    {
        m_actionRemove = actionRemove;

        Singleton<ControlManager>.Instance.ingame.AddEffect(this);
    }

    public void OnComplete()
	{
		Singleton<ControlManager>.Instance.ingame.AddUIRescue(1);

    	Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);

    	if(m_actionRemove != null)
    		m_actionRemove(this);
	} 
}

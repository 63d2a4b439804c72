/*
 * Carries one meteor to the mission UI. SetData stores the removal callback and registers the item
 * as an active effect. OnComplete adds one UI meteor, unregisters the item, then hands it back.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameMeteorEffectItem : MonoBehaviour, IEffect
{
    #region private 파라미터
    private UnityAction<GameMeteorEffectItem> m_actionRemove = null;
    #endregion

    public void SetData(UnityAction<GameMeteorEffectItem> actionRemove)
    {
        m_actionRemove = actionRemove;

        Singleton<ControlManager>.Instance.ingame.AddEffect(this);
    }

    public void OnComplete()
	{
		Singleton<ControlManager>.Instance.ingame.AddUIMeteor(1);

    	Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);

    	if(m_actionRemove != null)
    		m_actionRemove(this);
	} 
}

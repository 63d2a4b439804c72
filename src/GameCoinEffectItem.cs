using UnityEngine;
using UnityEngine.Events;

public class GameCoinEffectItem : MonoBehaviour, IEffect
{
    #region private 파라미터
    private UnityAction<GameCoinEffectItem> m_actionRemove = null;
    private COIN_TYPE m_coinType = COIN_TYPE.ONE;
    #endregion

    public void SetData(COIN_TYPE type, UnityAction<GameCoinEffectItem> actionRemove)
    {
        m_coinType = type;
        m_actionRemove = actionRemove;

        Singleton<ControlManager>.Instance.ingame.AddEffect(this);
    }

    public void OnComplete()
	{
		// The shown coin counter rises by the coin's value on arrival (ONE 1, FIVE 5, any other
		// 10), then the item is unregistered and handed back.
		Singleton<ControlManager>.Instance.common.AddUICoin(m_coinType == COIN_TYPE.ONE ? 1 : (m_coinType == COIN_TYPE.FIVE ? 5 : 10));

    	Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);

    	if(m_actionRemove != null)
    		m_actionRemove(this);
	} 
}

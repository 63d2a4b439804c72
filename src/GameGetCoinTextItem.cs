/*
 * Shows a coin amount as floating text. SetText writes the string and registers the item with the
 * ingame controller, and OnCompleteAnimation unregisters it before calling the end action, which
 * GameEffectManager uses to return it to the pool.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))] // the clip whose end event calls OnCompleteAnimation
public class GameGetCoinTextItem : MonoBehaviour, IEffect
{ 
	#region public 파라미터
	public TextMesh	m_textCoin;
	#endregion

	#region private 파라미터
	private UnityAction<GameGetCoinTextItem> m_actionEndEffect;
	#endregion

	public void SetEndAction(UnityAction<GameGetCoinTextItem> actionEndEffect)
	{
		m_actionEndEffect = actionEndEffect;
	}

	public void	SetText(string text)
	{
		m_textCoin.text = text;

		Singleton<ControlManager>.Instance.ingame.AddEffect(this);
	}

	private void	OnCompleteAnimation()
	{
		Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);
		if(m_actionEndEffect != null)
			m_actionEndEffect(this);
	}
}

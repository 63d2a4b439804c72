using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 바 폭발 이펙트
/// </summary>
public class ExplosionBar : MonoBehaviour, IEffect
{
	// 이펙트 끝났을때 콜백
	private UnityAction<ExplosionBar>	m_endAction;

	// 이펙트 실행
	public void	ShowEffect()
	{
		Singleton<ControlManager>.Instance.ingame.AddEffect(this);

		// The effect always ends after one second, whatever the clip length.
		Invoke("EndEffect", 1f);
	}

	// 이펙트 끝났을떄 콜백 세팅
	public void	SetEndAction(UnityAction<ExplosionBar> endAction)
	{
		m_endAction = endAction;
	}

	// 이펙트 끝났을떄 실행되는 함수
	private void	EndEffect()
	{
		// The effect is unregistered before the callback returns it to the pool.
		Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);

		if(m_endAction != null)
			m_endAction(this);
	}
}

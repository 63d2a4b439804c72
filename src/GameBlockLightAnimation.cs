using UnityEngine;

/// <summary>
/// Short light flash that turns its own object on when it starts and off when it ends.
/// </summary>
public class GameBlockLightAnimation : MonoBehaviour
{
	public Animator m_animator;

	public void ShowAnimation()
	{
		gameObject.SetActive (true);
		m_animator.enabled = true;
		m_animator.Play ("BlockLightAnimation", -1, 0f);
	}

	/// <summary>
	/// 블럭과 볼이 부딪혔을 때 이펙트가 끝났을 때 콜백
	/// </summary>
	private void OnComplete()
	{
		// Called from the animation's end event, so the object hides itself once the clip
		// finishes.
		gameObject.SetActive (false);
	}
}

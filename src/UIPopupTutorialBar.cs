/*
 * Minimal popup that closes through UIManager.ClosePopup from either its back button or the
 * Android back key; the button listener is added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTutorialBar : PopupBase
{
	public Button m_btnBack = null;

	#region Public
	public override void AndroidBackKey()
	{
		Close();
	}
	#endregion // Public

	#region UnityFunction
	private void OnEnable()
	{
		m_btnBack.onClick.AddListener(Close);
	}

	private void OnDisable()
	{
		m_btnBack.onClick.RemoveListener(Close);
	}
	#endregion // UnityFunction

	#region Private
	private void Close()
	{
		MonoSingleton<UIManager>.Instance.ClosePopup(this);
	}
	#endregion // Private
}

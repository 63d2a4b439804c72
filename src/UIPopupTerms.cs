/*
 * Terms-agreement popup with two toggles and two buttons. Listeners are attached on enable and
 * detached on disable, so re-enabling never stacks duplicate handlers. Each toggle change rechecks
 * both toggles, and the popup deactivates its own GameObject once both are on; the buttons only
 * log.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTerms : MonoBehaviour
{
	public Button m_btnPersonal = null;
	public Button m_btnUsed = null;

	public Toggle m_togglePersonal = null;
	public Toggle m_toggleUsed = null;

	#region UnityFunction
	private void OnEnable()
	{
		AddEvent();
	}

	private void OnDisable()
	{
		RemoveEvent();
	}
	#endregion // UnityFunction

	#region Private
	private void Close()
	{
		gameObject.SetActive(false);
	}

	private void AddEvent()
	{
		m_btnPersonal.onClick.AddListener(OnClickPersonal);
		m_btnUsed.onClick.AddListener(OnClickUsed);

		m_togglePersonal.onValueChanged.AddListener(OnCheckPersonal);
		m_toggleUsed.onValueChanged.AddListener(OnCheckUsed);
	}

	private void RemoveEvent()
	{
		m_btnPersonal.onClick.RemoveListener(OnClickPersonal);
		m_btnUsed.onClick.RemoveListener(OnClickUsed);

		m_togglePersonal.onValueChanged.RemoveListener(OnCheckPersonal);
		m_toggleUsed.onValueChanged.RemoveListener(OnCheckUsed);
	}

	private void OnClickPersonal()
	{
		Debug.Log("OnClickPersonal");
	}

	private void OnClickUsed()
	{
		Debug.Log("OnClickUsed");
	}

	private void OnCheckPersonal(bool isActive)
	{
		Debug.Log("OnCheckPersonal = " + isActive);
		CheckAgree();
	}

	private void OnCheckUsed(bool isActive)
	{
		Debug.Log("OnCheckUsed = " + isActive);
		CheckAgree();
	}

	private void CheckAgree()
	{
		// Unchecking a toggle does nothing, and the order doesn't matter: whichever toggle is
		// turned on second closes the popup.
		if(m_togglePersonal.isOn && m_toggleUsed.isOn)
		{
			Close();
		}
	}
	#endregion // Private
}

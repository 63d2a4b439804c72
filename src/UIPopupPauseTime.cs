/*
 * Shows the slow-mode popup. Its explanation shows 5 minus the whole seconds of no-touch time.
 * Update calls SetExplain every frame, but the text is rebuilt only when the truncated second
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupPauseTime : PopupBase {

	public Text m_textTitle;
	public Text m_textExplain;

	int m_noTouchSeconds;

	// Use this for initialization
	void OnEnable () {
		// Resetting the cache means the first SetExplain writes the text unless noTouchTime
		// truncates to 100.
		m_noTouchSeconds = 100;
		SetTitle();
		SetExplain();
	}

	void OnDisable() {

	}
	
	// Update is called once per frame
	void Update () {
		SetExplain();
	}

	/// <summary>
	/// Sets the title.
	/// </summary>
	void SetTitle() {
		m_textTitle.text = TranslateManager.Instance.GetTranslateText("Slow_Mode(1)");
	}

	void SetExplain() {
		if(m_noTouchSeconds == (int)DataManager.Instance.ingame.noTouchTime)
			return;

		m_noTouchSeconds = (int)DataManager.Instance.ingame.noTouchTime;
		// A noTouchTime of 2.7 truncates to 2, so the popup shows a coloured 3.
		m_textExplain.text = string.Format(TranslateManager.Instance.GetTranslateText("Slow_Mode(2)"), string.Format("<color=#00CAFFFF>{0}</color>", 5 - m_noTouchSeconds));
	}
}

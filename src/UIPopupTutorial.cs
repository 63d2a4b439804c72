/*
 * Generic tutorial popup whose body text depends on the current tutorial type in DataManager. On
 * enable it plays a sound, fills the title, body and tap hint, and lays out the title and pad
 * around the measured body height. It then hooks up the close button. On disable it runs the
 * stored completion callback, clears it and unhooks the buttons, so the callback fires once for
 * each time the popup is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTutorial : PopupBase
{
	// 닫기 버튼
	public Button m_btnClose = null;

	// 타이틀 붙박이
	public Transform m_transTitle = null;
	// 타이틀 아이콘
	public RectTransform m_rectTransTitleIcon = null;
	// 설명
	public RectTransform m_rectTransContentsPad = null;
	// 타이틀
	public Text m_textTitle = null;
	// 설명
	public Text m_textExplain = null;
	// 설명
	public Text m_textExplainTap = null;

	#region Public
	public override void AndroidBackKey()
	{
		base.AndroidBackKey();
	}
	#endregion // Public

	#region UnityFunction
	private void OnEnable()
	{
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.TUTORIAL);
		SetTutorial();
		AddButtonEvent();
	}

	private void OnDisable()
	{
		// Any path that disables the popup triggers the callback, and nulling it afterwards stops
		// a later disable from running it again.
		if (Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial != null)
		{
			Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial();
		}

		Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial = null;

		RemoveButtonEvent();
	}
	#endregion // UnityFunction

	#region Private
	private void Close()
	{
		MonoSingleton<UIManager>.Instance.ClosePopup(this);
	}

	protected override void AddButtonEvent()
	{
		m_btnClose.onClick.AddListener(OnClickClose);

		base.AddButtonEvent();
	}

	protected override void RemoveButtonEvent()
	{
		m_btnClose.onClick.RemoveListener(OnClickClose);

		base.RemoveButtonEvent();
	}

	private void OnClickClose()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		Close();
	}

	private void SetTutorial()
	{
		// Text must be set first, because SetPosition measures preferredHeight and preferredWidth
		// of the text just assigned.
		SetText();
		SetPosition();
	}

	private void SetText()
	{
		m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
		m_textExplain.text = GetContentsText();
		m_textExplainTap.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tap to continue");
	}

	private string GetContentsText()
	{
		switch (Singleton<DataManager>.Instance.tutorial.tutorialType)
		{
		case TUTORIAL_TYPE.TUTORIAL_PVP_CLOSE:
			return string.Format(Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(4)"), 5);
		case TUTORIAL_TYPE.TUTORIAL_REVIEW:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Review");
		case TUTORIAL_TYPE.TUTORIAL_CONSTELLATION:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(7)");
		case TUTORIAL_TYPE.TUTORIAL_MISSION:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(8)");
		case TUTORIAL_TYPE.TUTORIAL_FIRST_STAGE:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(9)");
		case TUTORIAL_TYPE.TUTORIAL_GAME_COIN:
			return string.Format(Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(11)"), 50);
		case TUTORIAL_TYPE.TUTORIAL_GAME_METEOR:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(12)");
		case TUTORIAL_TYPE.TUTORIAL_GAME_MONSTER:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(13)");
		case TUTORIAL_TYPE.TUTORIAL_GAME_RESCUE:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(14)");
		case TUTORIAL_TYPE.TUTORIAL_GAME_PASSWORD:
			return Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(15)");
		}
		// Tutorial types not listed above get an empty body.
		return string.Empty;
	}

	private void SetPosition()
	{
		float textHeight = m_textExplain.preferredHeight;

		// Everything is placed relative to the body height: a 100-unit body puts the tap hint at
		// y=-80 and the title at y=130, and makes the pad 650 by 250.
		m_textExplainTap.transform.localPosition = new Vector3(0f, -(textHeight / 2f + 30f), 0f);
		m_transTitle.localPosition = new Vector3(0f, textHeight / 2f + 80f, 0f);
		m_rectTransContentsPad.sizeDelta = new Vector2(650f, textHeight + 150f);

		float width = m_textTitle.preferredWidth;
		// The title is shifted right by half the icon width and the icon left by half the title's
		// preferred width, so the pair sits roughly centred; the icon is also raised 40 units.
		m_textTitle.transform.localPosition = new Vector3(m_rectTransTitleIcon.sizeDelta.x / 2f, 0f, 0f);
		m_rectTransTitleIcon.localPosition = new Vector3(-width / 2f, 40f, 0f);
	}
	#endregion // Private
}

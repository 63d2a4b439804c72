/*
 * Shows the chapter-clear popup. On enable it plays a sound, fills the texts from the selected
 * chapter's data and credits that chapter's clear reward as UI coins. The continue button, or the
 * back key once the open animation has finished, closes it. The close completion first runs an
 * interstitial ad check, and only inside that callback does the base close finish and the lobby or
 * the next stage get scheduled. The choice between them comes from the shared isGoLoby flag, which
 * the stage-clear popup sets before opening this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupChapterClear : PopupBaseAnimation {

	public Button m_btnContinue;

	public Text m_textChapter;
	public Text m_textCongrats;
	public Text m_textExplainEarn;
	public Text m_textExplainMineral;
	public Text m_textContinue;

	public override void AndroidBackKey ()
	{
		// The back key is ignored until the open animation has completed.
		if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
			return;

		Close();

		base.AndroidBackKey ();
	}

	protected override void OnEnable ()
	{
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.CHAPTER_CLEAR);
		SetData();

		base.OnEnable ();
	}

	protected override void OnCompleteOpenAniamtion ()
	{
		base.OnCompleteOpenAniamtion ();
	}

	protected override void OnCompleteCloseAniamtion ()
	{
		AdManager.Instance.HideBottomBanner();
		// The base close completion and the scene change wait for CheckInterstitial to invoke this
		// callback.
		AdManager.Instance.CheckInterstitial(delegate 
		{
			base.OnCompleteCloseAniamtion ();
			if(DataManager.Instance.ingame.isGoLoby) {
				// Invoke finds the method by its string name after 0.2 s, so renaming GoHome or
				// GoNextStage stops this call from finding it.
				Invoke("GoHome", 0.2f);
			} else {
				Invoke("GoNextStage", 0.2f);
			}
		});
	}

	public override void Close() {
		base.Close();
	}

	protected override void AddButtonEvent ()
	{
		m_btnContinue.onClick.AddListener(OnClickContinue);

		base.AddButtonEvent ();
	}

	protected override void RemoveButtonEvent ()
	{
		m_btnContinue.onClick.RemoveListener(OnClickContinue);

		base.RemoveButtonEvent ();
	}

	void OnClickContinue() {
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		Close();
	}

	void SetData() {
		// CommonData.m_selectChapter picks the chapter for both the texts and the coin reward.
		ChapterData chapterData = DataManager.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);

		m_textChapter.text = TranslateManager.Instance.GetTranslateText(chapterData.translate);
		m_textCongrats.text = TranslateManager.Instance.GetTranslateText("ResultChapter(1)");
		// A clearReward of 50 shows as "x50".
		m_textExplainEarn.text = string.Format("x{0}", chapterData.clearReward);
		m_textContinue.text = TranslateManager.Instance.GetTranslateText("Continue");
		m_textExplainMineral.text = string.Empty;

		// The reward is credited inside SetData, which OnEnable calls on each showing.
		ControlManager.Instance.common.AddUICoin(chapterData.clearReward);
	}

	void GoNextStage() {
		// Moves to the next level, then leaves PvE play and returns to the previous scene.
		ControlManager.Instance.stage.SetNextLevel();
		CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
		UIManager.Instance.BackScene();
	}

	void GoHome() {
		CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
		UIManager.Instance.SetScene<UISceneLobby>();
	}
}

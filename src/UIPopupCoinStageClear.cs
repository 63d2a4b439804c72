/*
 * Shows the stage-clear popup with the level, score and coin total. A three-star clear adds a
 * bonus of half the collected coins. The next and home buttons store the choice in selectBtnType
 * and close, and the back key counts as next. When the close animation finishes, a cleared chapter
 * opens the chapter-clear popup and hands the choice over through isGoLoby. Otherwise the popup
 * hides the bottom banner, checks for an interstitial and then schedules the next stage or the
 * lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupCoinStageClear : PopupBaseAnimation {

	enum BUTTON_SELECT_TYPE {
		NONE,
		NEXT,
		HOME,
	}
	public Button m_btnNext;
	public Button m_btnHome;

	public Text m_textLevel;
	public Text m_textScore;
	public Text m_textCoin;
	public Text m_textContinue;

	public Transform m_transCoin;

	/// <summary>
	/// Records which button closed the popup, and is read only once the close animation completes.
	/// </summary>
	BUTTON_SELECT_TYPE selectBtnType;

	public override void AndroidBackKey ()
	{
		if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
			return;

		// The back key acts as the next button.
		selectBtnType = BUTTON_SELECT_TYPE.NEXT;
		Close();

		base.AndroidBackKey ();
	}

	protected override void OnEnable ()
	{
		AdManager.Instance.HideTopBanner();
		AdManager.Instance.ShowBottomBanner();
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.STAGE_CLEAR);
		SetData();

		base.OnEnable ();
	}

	protected override void OnCompleteOpenAniamtion ()
	{
		base.OnCompleteOpenAniamtion ();
	}

	protected override void OnCompleteCloseAniamtion ()
	{
        // A stage that also clears its chapter hands off to the chapter-clear popup, which does
        // its own ad check and navigation.
        if(DataManager.Instance.ingame.isClearChapter) {
			base.OnCompleteCloseAniamtion ();

			UIManager.Instance.OpenPopup<UIPopupChapterClear>(0.7f, true);
			// The chapter-clear popup reads isGoLoby only in its close completion, so setting it
			// after OpenPopup still takes effect.
			DataManager.Instance.ingame.isGoLoby = selectBtnType == BUTTON_SELECT_TYPE.HOME;
			// Cleared so that a later stage-clear popup takes the plain branch unless the flag is
			// set again.
			DataManager.Instance.ingame.isClearChapter = false;
		} else {
			AdManager.Instance.HideBottomBanner();
			AdManager.Instance.CheckInterstitial(delegate 
			{
				base.OnCompleteCloseAniamtion ();
				// NONE falls to the else branch and goes home.
				if(selectBtnType == BUTTON_SELECT_TYPE.NEXT)
				{
					Invoke("GoNextStage", 0.2f);
				}
				else
				{
					Invoke("GoHome", 0.2f);
				}
			});
		}
	}

	public override void Close() {
		base.Close();
	}
		
	protected override void AddButtonEvent ()
	{
		m_btnNext.onClick.AddListener(OnClickContinue);
		m_btnHome.onClick.AddListener(OnClickHome);
		
		base.AddButtonEvent ();
	}

	protected override void RemoveButtonEvent ()
	{
		m_btnNext.onClick.RemoveListener(OnClickContinue);
		m_btnHome.onClick.RemoveListener(OnClickHome);

		base.RemoveButtonEvent ();
	}

	void OnClickContinue() {
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		selectBtnType = BUTTON_SELECT_TYPE.NEXT;
		Close();
	}

	void OnClickHome() {
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		selectBtnType = BUTTON_SELECT_TYPE.HOME;
		Close();
	}

	void SetData() {
		int earnCoin = 0;
		// The bonus applies only to a CLEAR result with exactly three stars. With 7 collected
		// coins, integer division gives a bonus of 3.
		if(DataManager.Instance.ingame.result == GAME_RESULT.CLEAR 
        && DataManager.Instance.ingame.clearStar == 3) {
			earnCoin = DataManager.Instance.ingame.coin / 2;
			ControlManager.Instance.common.AddUICoin(earnCoin);
		}

		ChapterData chapterData = DataManager.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);
		LevelData levelData = DataManager.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);

		m_textLevel.text = string.Format("{0} {1}-{2}", TranslateManager.Instance.GetTranslateText(chapterData.translate), levelData.chapter, levelData.level);
		m_textScore.text = string.Format("{0} {1}", TranslateManager.Instance.GetTranslateText("IngameUI(2)"), DataManager.Instance.ingame.score);
		// Shows collected plus bonus, so 10 coins at three stars shows "x 15".
		m_textCoin.text = string.Format("x {0}", DataManager.Instance.ingame.coin + earnCoin);
		m_textContinue.text = TranslateManager.Instance.GetTranslateText("Continue");

		float coinWidth = m_textCoin.preferredWidth;
		// Shifts the coin icon left by half the text's preferred width plus 5. A preferred width
		// of 40 gives x = -25.
		m_transCoin.localPosition = new Vector3((coinWidth/2)*-1 - 5f, 0, 0);
	}
		
	void GoNextStage() {
		ControlManager.Instance.stage.SetNextLevel();
		CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
		UIManager.Instance.BackScene();
	}

	void GoHome() {
		CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
		UIManager.Instance.SetScene<UISceneLobby>();
	}
}

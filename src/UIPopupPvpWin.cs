/*
 * Shows the PvP victory popup with both players' names, flags, block counts and lives, plus the
 * reward from ingamePVP. While enabled it shows a big banner and subscribes to the real-time room
 * state event, and OnDisable removes both. Back closes the popup and then leaves the room. Retry
 * asks the PvP controller to restart, and the popup closes only when the state event reports PLAY.
 * The close completion then branches on the stored button choice.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopupPvpWin : PopupBaseAnimation {

	enum SELECT_BUTTON_TYPE {
		NONE,
		RETRY,
		BACK,
	}
	public Button m_btnRetry;
  	public Button m_btnBack;
  	public Text m_textReward;
  	public Text m_textRewardCount;
	public Text m_textRetry;

	public UIResultParticipantItem myParticipantItem;
	public UIResultParticipantItem otherParticipantItem;

	/// <summary>
	/// Reset to NONE on each enable. NONE makes the close completion run only the base logic.
	/// </summary>
	SELECT_BUTTON_TYPE m_selectType;

	public override void AndroidBackKey ()
	{
		if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
			return;

		// Only the base handler runs here; the popup itself is not closed.
		base.AndroidBackKey ();
	}

	protected override void OnEnable ()
	{
		m_selectType = SELECT_BUTTON_TYPE.NONE;
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.PVP_WIN);
		// Each enable adds the callback and OnDisable removes it, so one subscription exists per
		// showing.
		DataManager.Instance.ingamePVP.eventChangeState.AddListener(CallbackChangeRTMState);
		AdManager.Instance.ShowBicBanner();
		SetData();

		base.OnEnable ();
	}

	protected override void OnDisable ()
	{
		DataManager.Instance.ingamePVP.eventChangeState.RemoveListener(CallbackChangeRTMState);
		AdManager.Instance.HideBicBanner();

		base.OnDisable();
	}

	protected override void OnCompleteOpenAniamtion ()
	{
		base.OnCompleteOpenAniamtion ();
	}

	protected override void OnCompleteCloseAniamtion ()
	{
		base.OnCompleteCloseAniamtion ();

		switch(m_selectType) {
			case SELECT_BUTTON_TYPE.RETRY:
				// After a retry, the state resets to OUT_GAME and isPVP is set before the game
				// manager's StartGame.
				CommonData.SetChangePvpState(PVP_GAME_STATE.OUT_GAME);
				DataManager.Instance.ingame.isPVP = true;
				BrickGameManager.Instance.GetGameManager().StartGame();
				break;

			case SELECT_BUTTON_TYPE.BACK:
				// The room is left first, then the PvP state is reset and the previous scene
				// restored.
				ControlManager.Instance.ingamePVP.ChangeState(GPGS_RTM_STATE.LEAVE_ROOM);
				CommonData.SetChangePvpState(PVP_GAME_STATE.OUT_GAME);
				UIManager.Instance.BackScene();
				break;
		}
	}

	protected override void AddButtonEvent ()
	{
		m_btnBack.onClick.AddListener(OnClickBack);
		m_btnRetry.onClick.AddListener(OnClickRetry);

		base.AddButtonEvent ();
	}

	protected override void RemoveButtonEvent ()
	{
		m_btnBack.onClick.RemoveListener(OnClickBack);
		m_btnRetry.onClick.RemoveListener(OnClickRetry);

		base.RemoveButtonEvent ();
	}

	void OnClickBack() {
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
		m_selectType = SELECT_BUTTON_TYPE.BACK;
		Close();
	}

	void OnClickRetry() {
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		m_selectType = SELECT_BUTTON_TYPE.RETRY;
		// The popup stays open here; CallbackChangeRTMState closes it once the state becomes PLAY.
		Retry();
	}

	void SetData() {
		myParticipantItem.SetData(DataManager.Instance.ingamePVP.myParticipant.DisplayName, 
			GPGSManager.Instance.GetCountryCode(), 
			DataManager.Instance.ingame.listMissionBlockData.Count, 
			DataManager.Instance.ingame.life);

		otherParticipantItem.SetData(DataManager.Instance.ingamePVP.otherParticipant.DisplayName, 
			DataManager.Instance.ingamePVP.otherFlag, 
			DataManager.Instance.ingamePVP.listOtherBlock.Count, 
			DataManager.Instance.ingamePVP.otherLife);

		m_textReward.text = TranslateManager.Instance.GetTranslateText("Constellation(2)");
		// The reward count is shown as a plain number next to its translated label.
		m_textRewardCount.text = DataManager.Instance.ingamePVP.reward.ToString();
		m_textRetry.text = TranslateManager.Instance.GetTranslateText("Rerty");
	}

	void Retry() {		
		ControlManager.Instance.ingamePVP.RetryGame();
	}

	void CallbackChangeRTMState() {
		// Any change to PLAY closes the popup, whether or not retry was pressed.
		if(DataManager.Instance.ingamePVP.state == GPGS_RTM_STATE.PLAY) {
			Close();
		}
	}
}

/*
 * Shows the PvP defeat popup with each player's name, flag, block count and life, read from the
 * shared ingame and ingamePVP data. While enabled it shows a big banner and listens for real-time
 * room state changes, and OnDisable undoes both. Back closes the popup and then leaves the room.
 * Retry only asks the PvP controller to restart the game, and the popup stays open until the state
 * event reports PLAY and closes it. The close completion then starts a new game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopupPvpLose : PopupBaseAnimation {

	enum SELECT_BUTTON_TYPE {
		NONE,
		RETRY,
		BACK,
	}
	public Button m_btnRetry;
  	public Button m_btnBack;

  	public Text m_textExplain;
	public Text m_textRetry;

	public UIResultParticipantItem myParticipantItem;
	public UIResultParticipantItem otherParticipantItem;

	/// <summary>
	/// Reset to NONE on enable. If the state reaches PLAY before any button is pressed, the close
	/// completion does only the base work.
	/// </summary>
	SELECT_BUTTON_TYPE m_selectType;
	public override void AndroidBackKey ()
	{
		if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
			return;

		// Only the base handler runs here; nothing sets m_selectType or calls Close.
		base.AndroidBackKey ();
	}

	protected override void OnEnable ()
	{
		m_selectType = SELECT_BUTTON_TYPE.NONE;
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.PVP_LOSE);
		// The listener is added on each enable and removed in OnDisable, so repeated showings do
		// not stack callbacks.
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
				// RETRY gets here only after the PLAY state closed the popup. PvP state is reset
				// and isPVP is set before StartGame runs.
				CommonData.SetChangePvpState(PVP_GAME_STATE.OUT_GAME);
				DataManager.Instance.ingame.isPVP = true;
				BrickGameManager.Instance.GetGameManager().StartGame();
				break;

			case SELECT_BUTTON_TYPE.BACK:
				// Leaves the room before resetting the PvP state and returning to the previous
				// scene.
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
		// The popup does not close here; CallbackChangeRTMState closes it once the state becomes
		// PLAY.
		Retry();
	}

	void SetData() {
		// The local player's flag comes from GPGSManager and its counts from ingame data, while
		// the opponent's values all come from ingamePVP.
		myParticipantItem.SetData(DataManager.Instance.ingamePVP.myParticipant.DisplayName, 
			GPGSManager.Instance.GetCountryCode(), 
			DataManager.Instance.ingame.listMissionBlockData.Count, 
			DataManager.Instance.ingame.life);

		otherParticipantItem.SetData(DataManager.Instance.ingamePVP.otherParticipant.DisplayName, 
			DataManager.Instance.ingamePVP.otherFlag, 
			DataManager.Instance.ingamePVP.listOtherBlock.Count, 
			DataManager.Instance.ingamePVP.otherLife);

		m_textExplain.text = TranslateManager.Instance.GetTranslateText("PvP(5)");
		m_textRetry.text = TranslateManager.Instance.GetTranslateText("Rerty");
	}

	void Retry() {		
		ControlManager.Instance.ingamePVP.RetryGame();
	}

	void CallbackChangeRTMState() {
		if(DataManager.Instance.ingamePVP.state == GPGS_RTM_STATE.PLAY) {
			Close();
		}
	}
}

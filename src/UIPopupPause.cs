/*
 * In-game pause popup for both PVE and PVP. Enabling it remembers the current PVE and PVP states,
 * switches both to PAUSE, and hooks the sound, music and auto events so the toggles follow the
 * stored settings. Each button sets nextType and closes the popup. When the close animation ends,
 * the popup either leaves for the lobby or restores the game state of the mode given by isPVP, and
 * it resets Time.timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임도중 멈추는 팝업
/// </summary>
public class UIPopupPause : PopupBaseAnimation
{
    public Button m_btnExit;
    public Button m_btnSound;
    public Button m_btnMusic;
    public Button m_btnAuto;
    public Button m_btnMenu;
    public Button m_btnContinue;

    public Text m_textHome;
    public Text m_textContinue;
    public Text m_textSound;
    public Text m_textMusic;
    public Text m_textAuto;

    public UIToggle m_toggleSound;
    public UIToggle m_toggleMusic;
    public UIToggle m_toggleAuto;

    /// <summary>
    /// Captured in OnEnable before the states switch to PAUSE, and used to resume play when the
    /// popup closes.
    /// </summary>
    PVE_GAME_STATE m_prevPveState;
    PVP_GAME_STATE m_prevPvpState;

    enum NEXT_STEP_TYPE
    {
        NONE,
        // 이전 스테이지 진행
        CLOSE,
        // 바로 메뉴로
        MENU,
    }

    /// <summary>
    /// Defaults to NONE, which OnCompleteCloseAniamtion handles like CLOSE by resuming the game.
    /// </summary>
    NEXT_STEP_TYPE nextType;

    public override void AndroidBackKey()
    {
        if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
        {
            return;
        }

        // The back key acts like Continue, but only after the open animation has completed.
        nextType = NEXT_STEP_TYPE.CLOSE;

        Close();

        base.AndroidBackKey();
    }

    protected override void OnEnable()
    {
        m_prevPveState = CommonData.m_pveState;
        // Both modes are paused whatever isPVP says; only the matching mode is restored on close.
        CommonData.SetChangePveState(PVE_GAME_STATE.PAUSE);
        
        m_prevPvpState = CommonData.m_pvpState;
        CommonData.SetChangePvpState(PVP_GAME_STATE.PAUSE);

        Singleton<DataManager>.Instance.common.eventChangeBGM.AddListener(SetToggle);
        Singleton<DataManager>.Instance.common.eventChangeSFX.AddListener(SetToggle);
        Singleton<DataManager>.Instance.common.eventChangeAuto.AddListener(SetToggle);
        SetText();
        SetToggle();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeBGM.RemoveListener(SetToggle);
        Singleton<DataManager>.Instance.common.eventChangeSFX.RemoveListener(SetToggle);
        Singleton<DataManager>.Instance.common.eventChangeAuto.RemoveListener(SetToggle);
        base.OnDisable();
    }

    protected override void OnCompleteOpenAniamtion()
    {
        base.OnCompleteOpenAniamtion();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        // MENU skips restoring the state, because GoMenu sets OUT_GAME itself.
        if(nextType == NEXT_STEP_TYPE.MENU)
        {
            GoMenu();
        }
        else
        {
            // Only the current mode's state is restored. If the saved state was PLAY, it is set
            // back directly; otherwise the choice is left to SetPvpPrevState or SetPvePrevState,
            // so a pause opened from a state other than PLAY does not force PLAY.
            if(Singleton<DataManager>.Instance.ingame.isPVP)
            {
                if(m_prevPvpState == PVP_GAME_STATE.PLAY)
                {
                    CommonData.SetChangePvpState(m_prevPvpState);
                }
                else
                {
                    CommonData.SetPvpPrevState();
                }
            }
            else
            {
                if(m_prevPveState == PVE_GAME_STATE.PLAY)
                {
                    CommonData.SetChangePveState(m_prevPveState);
                }
                else
                {
                    CommonData.SetPvePrevState();
                }
            }
        }
        // Reset on every close path, including after GoMenu, which has already reset it.
        Time.timeScale = 1.0f;
        base.OnCompleteCloseAniamtion();
    }

    protected override void AddButtonEvent()
    {
        m_btnExit.onClick.AddListener(OnClickExit);
        m_btnSound.onClick.AddListener(OnClickSound);
        m_btnMusic.onClick.AddListener(OnClickMusic);
        m_btnMenu.onClick.AddListener(OnClickMenu);
        m_btnAuto.onClick.AddListener(OnClickAuto);
        m_btnContinue.onClick.AddListener(OnClickContinue);
        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        m_btnExit.onClick.RemoveListener(OnClickExit);
        m_btnSound.onClick.RemoveListener(OnClickSound);
        m_btnMusic.onClick.RemoveListener(OnClickMusic);
        m_btnMenu.onClick.RemoveListener(OnClickMenu);
        m_btnAuto.onClick.RemoveListener(OnClickAuto);
        m_btnContinue.onClick.RemoveListener(OnClickContinue);
        base.RemoveButtonEvent();
    }

    void OnClickExit()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);

        nextType = NEXT_STEP_TYPE.CLOSE;

        Close();
    }

    void OnClickSound()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        
        // 이벤트를 타고 Set 들어옴
        Singleton<ControlManager>.Instance.common.SetSFX(!Singleton<DataManager>.Instance.common.SFXOn);
        
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

    }

    void OnClickMusic()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        
        // 이벤트를 타고 Set 들어옴
        Singleton<ControlManager>.Instance.common.SetBGM(!Singleton<DataManager>.Instance.common.BGMOn);
    }

    void OnClickAuto()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        
        // 이벤트를 타고 Set 들어옴
        Singleton<ControlManager>.Instance.common.SetAutoOn(!Singleton<DataManager>.Instance.common.AutoOn);
    }

    void OnClickMenu()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        nextType = NEXT_STEP_TYPE.MENU;
        
        Close();
    }

    void OnClickContinue()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        nextType = NEXT_STEP_TYPE.CLOSE;
        
        Close();
    }

    void SetText()
    {
        m_textSound.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(1)");
        m_textMusic.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(2)");
        m_textAuto.text = Singleton<TranslateManager>.Instance.GetTranslateText("Auto");
        m_textHome.text = Singleton<TranslateManager>.Instance.GetTranslateText("Home");
        m_textContinue.text = Singleton<TranslateManager>.Instance.GetTranslateText("Continue");
    }

    /// <summary>
    /// 토글 셋팅
    /// </summary>
    void SetToggle()
    {
        // Reads all three stored flags each time, so any one of the three change events redraws
        // every toggle.
        m_toggleSound.SetToggle(Singleton<DataManager>.Instance.common.SFXOn);
        m_toggleMusic.SetToggle(Singleton<DataManager>.Instance.common.BGMOn);
        m_toggleAuto.SetToggle(Singleton<DataManager>.Instance.common.AutoOn);
    }

    // 로비로 이동 한다.
    void GoMenu()
    {
        // Time scale is set to 1 before the scene changes, so the lobby starts at normal speed.
        Time.timeScale = 1.0f;

        // In PVP the real-time room is left before the state is marked OUT_GAME, while PVE only
        // needs its state changed. Both paths then load the lobby scene.
        if(Singleton<DataManager>.Instance.ingame.isPVP)
        {
            Singleton<ControlManager>.Instance.ingamePVP.ChangeState(GPGS_RTM_STATE.LEAVE_ROOM);
            CommonData.SetChangePvpState(PVP_GAME_STATE.OUT_GAME);
        }
        else
        {
            CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
        }
        
        MonoSingleton<UIManager>.Instance.SetScene<UISceneLobby>();
    }
}

/*
 * Runs the settings screen: toggles for sound effects, music and Google sign-in, cloud save and
 * load through GPGSManager, language cycling, a guide link and the app version. On enable it
 * subscribes to five DataManager.common change events, so texts, toggles and the save time redraw
 * when those values change elsewhere, and then draws everything once. On disable it unsubscribes.
 * Save and load both require a GPGS login first. Each attaches a result callback to GPGSManager
 * before starting the operation and reports success through the shared notice data and
 * UIPopupNotice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISceneSetting : SceneBase
{
    public Button m_btnSound;
    public Button m_btnMusic;
    public Button m_btnSign;

    public Button m_btnSave;
    public Button m_btnLoad;

    public Button m_btnLangauge;
    public Button m_btnGameguide;
    public Button m_btnBack;

    public Text m_textSound;
    public Text m_textMusic;
    public Text m_textSign;

    public Text m_textLastSaveTime;
    public Text m_textSave;
    public Text m_textLoad;

    public Text m_textLanguage;
    public Text m_textGameGuide;

    public Text m_textSaveTimeValue;
    public Text m_textLanguageValue;
    public Text m_textVersion;
    public Text m_textBack;

    /// <summary>
    /// These toggles only display state. The buttons change the stored values, and SetSound or
    /// SetLogin copy those values back into the toggles.
    /// </summary>
    public UIToggle m_toggleSound;
    public UIToggle m_toggleMusic;
    public UIToggle m_toggleSign;

    public override void AndroidBackKey()
    {
        Close();
        base.AndroidBackKey();
    }
    /// <summary>
    /// Listeners are added before the first draw, and the same methods serve both the initial fill
    /// and later event-driven refreshes.
    /// </summary>
    private void OnEnable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(new UnityAction(SetTranslate));
        Singleton<DataManager>.Instance.common.eventChangeBGM.AddListener(new UnityAction(SetSound));
        Singleton<DataManager>.Instance.common.eventChangeSFX.AddListener(new UnityAction(SetSound));
        Singleton<DataManager>.Instance.common.eventChangeGoogleLogin.AddListener(new UnityAction(SetLogin));
        Singleton<DataManager>.Instance.common.eventChangeGoogleSaveFile.AddListener(new UnityAction(SetSaveTime));
        SetTranslate();
        SetSound();
        SetLogin();
        AddButtonEvent();
        SetTopPanale();
        SetSaveTime();
        SetVersion();

    }
    /// <summary>
    /// Removes every listener added in OnEnable, so a hidden settings screen no longer redraws on
    /// language, sound, login or save-file changes.
    /// </summary>
    private void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(new UnityAction(SetTranslate));
        Singleton<DataManager>.Instance.common.eventChangeBGM.RemoveListener(new UnityAction(SetSound));
        Singleton<DataManager>.Instance.common.eventChangeSFX.RemoveListener(new UnityAction(SetSound));
        Singleton<DataManager>.Instance.common.eventChangeGoogleLogin.RemoveListener(new UnityAction(SetLogin));
        Singleton<DataManager>.Instance.common.eventChangeGoogleSaveFile.RemoveListener(new UnityAction(SetSaveTime));
        RemoveButtonEvent();
    }
    private void SetTopPanale()
    {
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(Close);
    }
    private void AddButtonEvent()
    {
        m_btnSound.onClick.AddListener(OnClickSound);
        m_btnMusic.onClick.AddListener(OnClickMusic);
        m_btnSign.onClick.AddListener(OnClickSign);

        m_btnSave.onClick.AddListener(OnClickSave);
        m_btnLoad.onClick.AddListener(OnClickLoad);

        m_btnLangauge.onClick.AddListener(OnClickLanguage);
        m_btnGameguide.onClick.AddListener(OnClickGuide);

        m_btnBack.onClick.AddListener(OnClickBack);
    }
    private void RemoveButtonEvent()
    {
        m_btnSound.onClick.RemoveListener(OnClickSound);
        m_btnMusic.onClick.RemoveListener(OnClickMusic);
        m_btnSign.onClick.RemoveListener(OnClickSign);

        m_btnSave.onClick.RemoveListener(OnClickSave);
        m_btnLoad.onClick.RemoveListener(OnClickLoad);

        m_btnLangauge.onClick.RemoveListener(OnClickLanguage);
        m_btnGameguide.onClick.RemoveListener(OnClickGuide);

        m_btnBack.onClick.RemoveListener(OnClickBack);
    }
    private void Close()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }
    private void OnClickSound()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Toggles by writing the negation of the current DataManager value through ControlManager,
        // so this screen keeps no sound state of its own.
        Singleton<ControlManager>.Instance.common.SetSFX(!Singleton<DataManager>.Instance.common.SFXOn);
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
    }
    private void OnClickMusic()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        Singleton<ControlManager>.Instance.common.SetBGM(!Singleton<DataManager>.Instance.common.BGMOn);
    }
    private void OnClickSign()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // One button serves both directions, chosen from the stored login flag.
        if (Singleton<DataManager>.Instance.common.isGoogleLogin)
        {
            GPGSManager.Instance.Logout();
        }
        else
        {
            GPGSManager.Instance.Login(true);
        }
    }
    private void OnClickSave()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // When not logged in, the button only starts a login and nothing is saved; the user has to
        // press it again afterwards.
        if (GPGSManager.Instance.IsLogin() == false)
        {
            GPGSManager.Instance.Login(true);
        }
        else
        {
            // The callback is assigned before SaveGame so the result can be delivered to it. A
            // failed save shows no message.
            GPGSManager.Instance.m_actionSaveResult = (bool isSuccess) =>
            {
                if(isSuccess)
                {
                    Singleton<DataManager>.Instance.notice.message = "Successfully saved";
                    Singleton<DataManager>.Instance.notice.type = NOTICE_BUTTON_TYPE.OK;
                    MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupNotice>(0.7f);
                }
            };
            GPGSManager.Instance.SaveGame();

        }

    }
    private void OnClickLoad()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        if (GPGSManager.Instance.IsLogin() == false)
        {
            GPGSManager.Instance.Login(true);
        }
        else
        {
            Debug.Log("DataManager.Instance.common.googleSaveMetaData = " + Singleton<DataManager>.Instance.common.googleSaveMetaData);
            // With no cloud save metadata, the press only writes a debug log and does nothing
            // else.
            if (Singleton<DataManager>.Instance.common.googleSaveMetaData == null)
                return;

            // Message, button type and yes-action are written into the shared notice data before
            // UIPopupNotice opens.
            Singleton<DataManager>.Instance.notice.message = "Found last saved game data.\nDo you want to load the data?";
            Singleton<DataManager>.Instance.notice.type = NOTICE_BUTTON_TYPE.YES_NO;
            Singleton<DataManager>.Instance.notice.actionYes = () =>
            {
                // Loading starts only from the popup's yes-action. The result callback is set
                // before LoadGame, and only success opens a second notice.
                GPGSManager.Instance.m_actionLoadResult = (bool isSuccess) =>
                {
                    if(isSuccess)
                    {
                        Singleton<DataManager>.Instance.notice.message = " Load data successful";
                        Singleton<DataManager>.Instance.notice.type = NOTICE_BUTTON_TYPE.OK;
                        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupNotice>(0.7f);
                    }
                };
                GPGSManager.Instance.LoadGame();
            };
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupNotice>(0.7f);
        }
    }
    private void OnClickLanguage()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Each press moves to the next language. The label refreshes through the
        // eventChangeLanguage subscription, if that event fires.
        Singleton<ControlManager>.Instance.common.NextLanguage();
    }
    private void OnClickGuide()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneGuide>();
    }
    private void OnClickBack()
    {
        // Same exit as the top panel and Android key, but with the cancel sound.
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        Close();
    }

    private void SetTranslate()
    {
        m_textSound.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(1)");
        m_textMusic.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(2)");
        m_textSign.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(3)");

        // The last-save-time label is translated here, but its visibility is controlled separately
        // by SetSaveTime.
        m_textLastSaveTime.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(4)");
        m_textSave.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(5)");
        m_textLoad.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(6)");

        m_textLanguage.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(7)");
        m_textLanguageValue.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(8)");
        m_textGameGuide.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");

        m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
    }
    private void SetSound()
    {
        m_toggleSound.SetToggle(Singleton<DataManager>.Instance.common.SFXOn);
        m_toggleMusic.SetToggle(Singleton<DataManager>.Instance.common.BGMOn);
    }
    private void SetLogin()
    {
        m_toggleSign.SetToggle(Singleton<DataManager>.Instance.common.isGoogleLogin);
    }
    private void SetSaveTime()
    {
        // Label and value appear only when save metadata exists and its Description is "savefile".
        // The timestamp is converted to local time and shown as year-month-day hour:minute;
        // otherwise the value text is emptied.
        m_textLastSaveTime.gameObject.SetActive(Singleton<DataManager>.Instance.common.googleSaveMetaData != null && Singleton<DataManager>.Instance.common.googleSaveMetaData.Description == "savefile");
        m_textSaveTimeValue.text = Singleton<DataManager>.Instance.common.googleSaveMetaData != null && Singleton<DataManager>.Instance.common.googleSaveMetaData.Description == "savefile" ? Singleton<DataManager>.Instance.common.googleSaveMetaData.LastModifiedTimestamp.ToLocalTime().ToString("yyyy-MM-dd HH:mm") : string.Empty;
    }
    private void SetVersion()
    {
        // Produces "Android " followed by the application version string.
        m_textVersion.text = string.Format("Android {0}", Application.version);
    }
}

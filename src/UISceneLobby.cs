/*
 * Drives the lobby menu, where ten buttons open scenes, popups, the achievement view or external
 * pages, and labels follow the current language through eventChangeLanguage. On enable it
 * translates the labels, sets the top panel to show coins, and runs the new-day check, which
 * decides when button listeners are registered. When a daily bonus is pending, the buttons stay
 * unwired for one second until OpenDailyBonus adds them, claims the bonus and shows its popup;
 * otherwise they are wired at once. OnDisable removes the listeners and the pending invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISceneLobby : SceneBase
{
    public Button m_btnSpecialOffer;
    public Button m_btnMission;
    public Button m_btnMyinfo;
    public Button m_btnLink;
    public Button m_btnRating;
    public Button m_btnStart;
    public Button m_btnAchievement;
    public Button m_btnOption;
    public Button m_btnShop;
    public Button m_btnMoreGame;

    public Text m_textSpecialOffer;
    public Text m_textMore;
    public Text m_textMyInfo;
    public Text m_textConnet;
    public Text m_TextRate;
    public Text m_textAchievement;
    public Text m_textsetting;
    public Text m_textShop;
    public Text m_textOthergame;
    public Text m_textMission;
    public Text m_textMission1;
    public Text m_textMission2;
    public Text m_textMission3;


    public override void AndroidBackKey()
    {
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupExit>();
        base.AndroidBackKey();
    }

    void OnEnable()
    {
        // The subscription lasts while the lobby is enabled, so a language change redraws every
        // label, including the mission lines.
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
        SetTranslate();

        SetTopPanale();

        CheckNewDay();
    }

    void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
        // A pending daily bonus is cancelled with the listeners; the next OnEnable schedules it again.
        CancelInvoke("OpenDailyBonus");
        RemoveButtonEvent();
    }


    void SetTopPanale()
    {
        // The lobby shows the coin entry on the top panel instead of a back button.
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.COIN);
    }

    void AddButtonEvent()
    {
        m_btnSpecialOffer.onClick.AddListener(OnClickSpecialOffer);
        m_btnMission.onClick.AddListener(OnClickMission);
        m_btnMyinfo.onClick.AddListener(OnClickMyinfo);
        m_btnLink.onClick.AddListener(OnClickLink);
        m_btnRating.onClick.AddListener(OnClickRating);
        m_btnStart.onClick.AddListener(OnClickStart);
        m_btnAchievement.onClick.AddListener(OnClickAchievement);
        m_btnOption.onClick.AddListener(OnClickOption);
        m_btnShop.onClick.AddListener(OnClickShop);
        m_btnMoreGame.onClick.AddListener(OnClickMoreGame);
    }

    void RemoveButtonEvent()
    {
        m_btnSpecialOffer.onClick.RemoveListener(OnClickSpecialOffer);
        m_btnMission.onClick.RemoveListener(OnClickMission);
        m_btnMyinfo.onClick.RemoveListener(OnClickMyinfo);
        m_btnLink.onClick.RemoveListener(OnClickLink);
        m_btnRating.onClick.RemoveListener(OnClickRating);
        m_btnStart.onClick.RemoveListener(OnClickStart);
        m_btnAchievement.onClick.RemoveListener(OnClickAchievement);
        m_btnOption.onClick.RemoveListener(OnClickOption);
        m_btnShop.onClick.RemoveListener(OnClickShop);
        m_btnMoreGame.onClick.RemoveListener(OnClickMoreGame);
    }

    /// <summary>
    /// 프로모션 버튼 클릭 이벤트
    /// </summary>
    void OnClickSpecialOffer()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneSpecialShop>();
    }

    /// <summary>
    /// 미션 버튼 클릭 이벤트
    /// </summary>
    void OnClickMission()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneMission>();
    }

    /// <summary>
    /// 나의정보 버튼 클릭 이벤트
    /// </summary>
    void OnClickMyinfo()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneMyInfo>();
    }

    /// <summary>
    /// 공유 버튼 클릭 이벤트
    /// </summary>
    void OnClickLink()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // The visit is recorded for its mission before the text is shared.
        Singleton<ControlManager>.Instance.mission.VisitPage(MISSION_DETAIL_TYPE.VISIT_LINK);
        ShareManager.Instance.ShareText(string.Empty, "https://play.google.com/store/apps/details?id=com.lanvanex.brickbreaker");
    }

    /// <summary>
    /// 평가 버튼 클릭 이벤트
    /// </summary>
    void OnClickRating()
    {
        //평가하기
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Opens the app's store page. Unlike the share and more-games buttons, this records no
        // mission progress.
        Application.OpenURL("market://details?id=com.lanvanex.brickbreaker");
    }

    /// <summary>
    /// 게임시작 버튼 클릭 이벤트
    /// </summary>
    void OnClickStart()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneChapter>();
    }

    /// <summary>
    /// 상점 버튼 클릭 이벤트
    /// </summary>
    void OnClickShop()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneShop>();
    }

    /// <summary>
    /// 업적 버튼 클릭 이벤트
    /// </summary>
    void OnClickAchievement()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        GPGSManager.Instance.ShowAchievement();
    }

    /// <summary>
    /// 옵션 버튼 클릭 이벤트
    /// </summary>
    void OnClickOption()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneSetting>();
    }

    /// <summary>
    /// 타게임 버튼 클릭 이벤트
    /// </summary>
    void OnClickMoreGame()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Follows the same record-then-open pattern as OnClickLink, using the more-games mission
        // type.
        Singleton<ControlManager>.Instance.mission.VisitPage(MISSION_DETAIL_TYPE.VISIT_MOREGAME);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    void CheckNewDay()
    {
        // The controller's new-day check runs before isEnableReward is read.
        Singleton<ControlManager>.Instance.common.CheckNewDay();

        if (Singleton<DataManager>.Instance.dailyBonus.isEnableReward)
        {
            // During this one-second delay no lobby button is wired, so clicks do nothing until
            // the bonus popup appears.
            Invoke("OpenDailyBonus", 1f);
        }
        else
        {
            AddButtonEvent();
        }
    }

    void OpenDailyBonus()
    {
        // Wires the buttons first, then claims the daily reward through the controller before its
        // popup opens.
        AddButtonEvent();

        Singleton<ControlManager>.Instance.dailyBonus.GetRewardDailyBonus();
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupDailyBonus>();
    }

    void SetTranslate()
    {
        m_textSpecialOffer.text = Singleton<TranslateManager>.Instance.GetTranslateText("Shop(5)");
        m_textMore.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(1)");
        m_textMyInfo.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(2)");
        m_textConnet.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(3)");
        m_TextRate.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(4)");
        m_textAchievement.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(5)");
        m_textsetting.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(6)");
        m_textShop.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(7)");
        m_textOthergame.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(8)");
        m_textMission.text =  Singleton<TranslateManager>.Instance.GetTranslateText("Mission_title");
        SetMissionText();
    }

    void SetMissionText()
    {
        // Reads the first three missions by index, so m_arrayMission needs at least three entries.
        // Each line shows the name and then the progress, for example "<name> 2/5".
        MissionData data1 = Singleton<DataManager>.Instance.mission.m_arrayMission[0];
        MissionData data2 = Singleton<DataManager>.Instance.mission.m_arrayMission[1];
        MissionData data3 = Singleton<DataManager>.Instance.mission.m_arrayMission[2];

        m_textMission1.text = string.Format("{0} {1}/{2}", 
            Singleton<TranslateManager>.Instance.GetTranslateText(data1.translate), 
            data1.saveData.count, data1.maxCount);
        m_textMission2.text = string.Format("{0} {1}/{2}",
            Singleton<TranslateManager>.Instance.GetTranslateText(data2.translate),
            data2.saveData.count, data2.maxCount);
        m_textMission3.text = string.Format("{0} {1}/{2}",
            Singleton<TranslateManager>.Instance.GetTranslateText(data3.translate),
            data3.saveData.count, data3.maxCount);
    }
}

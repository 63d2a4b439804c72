/*
 * Presents the stage-fail result with the level title, score, labelled play time, coin and mineral
 * counts, and up to two mission outcomes, with all three stars unlit. OnEnable plays the fail
 * sound, resets the stars and fills the data. The buttons work at once, and the back key acts as
 * Retry once the open animation is complete. After the close animation it hides the bottom banner
 * and runs the interstitial check, then returns to the stage or goes to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopupStageFail : PopupBaseAnimation
{
    public Button m_btnRetry = null;
    public Button m_btnHome = null;

    public Text m_textRetry = null;
    public Text m_textLevel = null;
    public Text m_textTitle = null;
    public Text m_textPlayTime = null;
    public Text m_textScore = null;
    public Text m_textCoin = null;
    public Text m_textMineral = null;

    public Transform m_transCoin = null;
    public Transform m_transMineral = null;

    public Transform m_transStar = null;

    public GameObject m_objTarget1 = null;
    public GameObject m_objTarget2 = null;

    public Text m_textTarget1 = null;
    public Text m_textTarget2 = null;

    public Image m_imgTarget1 = null;
    public Image m_imgTarget2 = null;

    public Sprite m_spriteBlock = null;
    public Sprite m_spriteMeteor = null;
    public Sprite m_spriteMonster = null;
    public Sprite m_spriteBoss = null;
    public Sprite m_spritePassword = null;
    public Sprite m_spriteRescue = null;

    /// <summary>
    /// Three star slots, built on the first enable and reused afterwards.
    /// </summary>
    UIStarItem[] m_arrayStarItem = null;

    /// <summary>
    /// Set by Retry, Home or the back key just before Close, and read once the close animation
    /// ends.
    /// </summary>
    BUTTON_SELECT_TYPE selectBtnType = BUTTON_SELECT_TYPE.NONE;

    public override void AndroidBackKey()
    {
        // The back key is ignored until the open animation has completed; it then counts as Retry.
        if (popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
            return;

        this.selectBtnType = BUTTON_SELECT_TYPE.RETRY;
        this.Close();

        base.AndroidBackKey();

    }

    protected override void OnEnable()
    {
        AdManager.Instance.HideTopBanner();
        AdManager.Instance.ShowBottomBanner();

        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.STAGE_FAIL);

        SetStar();
        SetData();

        base.OnEnable();
    }


    protected override void OnCompleteOpenAniamtion()
    {
        base.OnCompleteOpenAniamtion();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        AdManager.Instance.HideBottomBanner();
        // The scene change waits for the CheckInterstitial callback. After that, GoCurrentStage or
        // GoHome is invoked by name 0.2 s later, so those method names must match the strings.
        AdManager.Instance.CheckInterstitial(
            () =>
            {
                base.OnCompleteCloseAniamtion();

                if (this.selectBtnType == BUTTON_SELECT_TYPE.RETRY)
                    Invoke("GoCurrentStage", 0.2f);
                else
                    Invoke("GoHome", 0.2f);
            });
        
        
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void AddButtonEvent()
    {
        this.m_btnRetry.onClick.AddListener(OnClickRetry);
        this.m_btnHome.onClick.AddListener(OnClickHome);

        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        this.m_btnRetry.onClick.RemoveListener(OnClickRetry);
        this.m_btnHome.onClick.RemoveListener(OnClickHome);

        base.RemoveButtonEvent();
    }

    void OnClickRetry()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        this.selectBtnType = BUTTON_SELECT_TYPE.RETRY;
        this.Close();
    }

    void OnClickHome()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        this.selectBtnType = BUTTON_SELECT_TYPE.HOME;
        this.Close();
    }

    void SetData()
    {

        ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);
        LevelData data = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);

        this.m_textLevel.text = Singleton<TranslateManager>.Instance.GetTranslateText(chapterData.translate);
        this.m_textTitle.text = string.Format("{0}{1} {2}", 
            Singleton<TranslateManager>.Instance.GetTranslateText("Level"), 
            data.index,
            Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(4)"));
        this.m_textScore.text = string.Format("{0} {1}", Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(2)"), Singleton<DataManager>.Instance.ingame.score);
        TimeSpan playTime = TimeSpan.FromSeconds(Singleton<DataManager>.Instance.ingame.playTime);
        // Shows the translated label, floored minutes and two-digit seconds. For example, 75
        // seconds shows the label followed by 1:15.
        this.m_textPlayTime.text = string.Format("{0} {1}:{2:D2}", 
            Singleton<TranslateManager>.Instance.GetTranslateText("Play Time"), 
            Mathf.FloorToInt((float)playTime.TotalMinutes), 
            playTime.Seconds);
        this.m_textCoin.text = string.Format("x {0}", Singleton<DataManager>.Instance.ingame.coin);
        this.m_textMineral.text = string.Format("x {0}", Singleton<DataManager>.Instance.ingame.mineral);
        this.m_textRetry.text = Singleton<TranslateManager>.Instance.GetTranslateText("Rerty");

        // Each anchor moves left by half its text width plus 5. A coin text 90 wide puts the coin
        // anchor at x -50.
        float coinWidth = m_textCoin.preferredWidth;
        m_transCoin.localPosition = new Vector3((coinWidth / 2f * -1) - 5, 0, 0);

        float mineralWidth = m_textMineral.preferredWidth;
        m_transMineral.localPosition = new Vector3((mineralWidth / 2f * -1) - 5, 0, 0);

        SetMission();
    }

    void SetStar()
    {
        // Creates any missing star slots, then forces every one unlit.
        CreateStar();

        for(int i = 0, count = this.m_arrayStarItem.Length; i < count; i++)
        {
            this.m_arrayStarItem[i].SetData(false);
        }
    }

    void CreateStar()
    {
        // The array is made once; only null slots are filled with a new UIStarItem instance, so
        // existing stars are kept across enables.
        if (this.m_arrayStarItem == null)
            this.m_arrayStarItem = new UIStarItem[3];

        for (int i = 0, count = this.m_arrayStarItem.Length; i < count; i++)
        {
            if (this.m_arrayStarItem[i] != null)
                continue;

            this.m_arrayStarItem[i] = GameObject.Instantiate(Resources.Load<GameObject>("UIStarItem")).GetComponent<UIStarItem>();
            this.m_arrayStarItem[i].transform.SetParent(m_transStar);
            // Stars sit at x -140, 0 and 140, with the middle one at y 50 and the outer two at y
            // 20. Rotation and scale are reset after SetParent, which keeps the world transform by
            // default.
            this.m_arrayStarItem[i].transform.localPosition = new Vector3((-140) + (140 * i), i == 1 ? 50f : 20f, 0f);
            this.m_arrayStarItem[i].transform.localEulerAngles = Vector3.zero;
            this.m_arrayStarItem[i].transform.localScale = Vector3.one;
        }
    }

    void SetMission()
    {
        // A row is shown only for a type other than NONE. For NONE, the sprite is null and its
        // width counts as 0.
        m_objTarget1.SetActive(Singleton<DataManager>.Instance.ingame.missionData1.type != LEVEL_MISSION_TYPE.NONE);
        m_objTarget2.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE);

        m_imgTarget1.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData1.type);
        m_imgTarget2.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData2.type);

        m_imgTarget1.SetNativeSize();
        m_imgTarget2.SetNativeSize();

        // The goal label is followed by the ResultStage(3) text when IsClear is true, otherwise
        // the ResultStage(4) text.
        m_textTarget1.text = string.Format("{0} {1}", GetMissionText(Singleton<DataManager>.Instance.ingame.missionData1.type), Singleton<DataManager>.Instance.ingame.missionData1.IsClear() ? Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(4)"));
        m_textTarget2.text = string.Format("{0} {1}", GetMissionText(Singleton<DataManager>.Instance.ingame.missionData2.type), Singleton<DataManager>.Instance.ingame.missionData2.IsClear() ? Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(4)"));

        float spriteWidth1 = Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.NONE ? 0f : m_imgTarget1.sprite.rect.width;
        float spriteWidth2 = Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.NONE ? 0f : m_imgTarget2.sprite.rect.width;
        // Text width is capped at 400. An icon 60 wide with text 300 wide gives the icon x -150
        // and the text x 30.
        float textRealWidth1 = Mathf.Min(m_textTarget1.preferredWidth, 400f);
        float textRealWidth2 = Mathf.Min(m_textTarget2.preferredWidth, 400f);

        m_imgTarget1.transform.localPosition = new Vector3((textRealWidth1 / 2f) * -1f, 0f, 0f);
        m_imgTarget2.transform.localPosition = new Vector3((textRealWidth2 / 2f) * -1f, 0f, 0f);

        m_textTarget1.transform.localPosition = new Vector3((spriteWidth1 / 2f), 0f, 0f);
        m_textTarget2.transform.localPosition = new Vector3((spriteWidth2 / 2f), 0f, 0f);
    }

    /// <summary>
    /// Returns the icon for a mission type, or null for any type not listed.
    /// </summary>
    Sprite GetMissionSprite(LEVEL_MISSION_TYPE type)
    {
        switch (type)
        {
            case LEVEL_MISSION_TYPE.BRICK_BREAK:
                return m_spriteBlock;
            case LEVEL_MISSION_TYPE.PASSWORD:
                return m_spritePassword;
            case LEVEL_MISSION_TYPE.METEOR:
                return m_spriteMeteor;
            case LEVEL_MISSION_TYPE.MONSTER:
                return m_spriteMonster;
            case LEVEL_MISSION_TYPE.BOSS:
                return m_spriteBoss;
            case LEVEL_MISSION_TYPE.RESCUE:
                return m_spriteRescue;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the translated goal label, or null for any type not listed.
    /// </summary>
    string GetMissionText(LEVEL_MISSION_TYPE type)
    {
        switch (type)
        {
            case LEVEL_MISSION_TYPE.BRICK_BREAK:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Goal(1)");

            case LEVEL_MISSION_TYPE.PASSWORD:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Goal(4)");

            case LEVEL_MISSION_TYPE.METEOR:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Goal(3)");

            case LEVEL_MISSION_TYPE.MONSTER:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Goal(2)");

            case LEVEL_MISSION_TYPE.BOSS:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");

            case LEVEL_MISSION_TYPE.RESCUE:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Mission(18)");

            default:
                return null;
        }
    }

    /// <summary>
    /// Unlike the clear popup's next-stage path, no level advance happens before switching to
    /// OUT_GAME and going back a scene.
    /// </summary>
    void GoCurrentStage()
    {
        CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
        MonoSingleton<UIManager>.Instance.BackScene();
    }

    /// <summary>
    /// Switches the PVE state to OUT_GAME, then loads the lobby scene.
    /// </summary>
    void GoHome()
    {
        CommonData.SetChangePveState(PVE_GAME_STATE.OUT_GAME);
        MonoSingleton<UIManager>.Instance.SetScene<UISceneLobby>();
    }

    /// <summary>
    /// Which button ended the popup. NONE is the value before any choice.
    /// </summary>
    enum BUTTON_SELECT_TYPE
    {
        NONE = 0,
        RETRY,
        HOME,
    }
}

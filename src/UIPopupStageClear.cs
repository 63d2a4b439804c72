/*
 * Presents the stage-clear result from DataManager's ingame data: level title, score, play time,
 * coin and mineral counts, and up to two mission outcomes, plus three star slots. OnEnable hides
 * the buttons, fills the data and builds the stars. After the open animation, a coroutine lights
 * as many stars as clearStar and then reveals Next and Home. Closing stops that coroutine and the
 * music. When the close animation ends, a finished chapter opens the chapter-clear popup;
 * otherwise an interstitial check runs before moving to the next stage or the lobby.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopupStageClear : PopupBaseAnimation
{
    public Button m_btnNext = null;
    public Button m_btnHome = null;

    public Text m_textNext = null;
    public Text m_textLevel = null;
    public Text m_textTitle = null;
    public Text m_textPlayTime = null;
    public Text m_textScore = null;
    public Text m_textCoin = null;
    public Text m_textMineral = null;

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

    public Transform m_transStar = null;

    public AudioSource m_audioBG = null;

    /// <summary>
    /// Handle of the running star coroutine, set to null once its lighting loop ends.
    /// </summary>
    Coroutine m_coroutineStar = null;

    UIStarItem[] m_arrayStarItem = null;

    /// <summary>
    /// Records which button closed the popup, for the close-animation handler to read. It is NONE
    /// until a button or the back key sets it.
    /// </summary>
    BUTTON_SELECT_TYPE selectBtnType = BUTTON_SELECT_TYPE.NONE;

    /// <summary>
    /// True from OnEnable until the star effect has finished; while it is set, the back key does
    /// nothing.
    /// </summary>
    bool m_isPlayStartEffect = false;

    public override void AndroidBackKey()
    {
        // The back key acts only after the open animation is complete and the star effect is over,
        // and it then behaves like Next.
        if (this.popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE || this.m_isPlayStartEffect)
            return;

        this.selectBtnType = BUTTON_SELECT_TYPE.NEXT;
        this.Close();

        base.AndroidBackKey();
    }

    protected override void OnEnable()
    {
        // Both buttons start hidden and only PlayStarEffect shows them, so the player cannot leave
        // before the stars have played.
        this.m_btnNext.gameObject.SetActive(false);
        this.m_btnHome.gameObject.SetActive(false);

        this.m_audioBG.Play();
        AdManager.Instance.HideTopBanner();
        AdManager.Instance.ShowBottomBanner();

        SetData();
        CreateStar();

        this.m_isPlayStartEffect = true;

        base.OnEnable();
    }

    protected override void OnCompleteOpenAniamtion()
    {
        // Star lighting starts only here, after the open animation completes, rather than in
        // OnEnable.
        this.m_coroutineStar = StartCoroutine(PlayStarEffect());

        base.OnCompleteOpenAniamtion();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        // Every star is reset to unlit at the end of the close animation, because the star array
        // is kept and reused on the next enable.
        for (int i = 0, count = this.m_arrayStarItem.Length; i < count; i++)
        {
            this.m_arrayStarItem[i].SetData(false);
        }

        // A finished chapter takes priority over the normal path: UIPopupChapterClear opens,
        // isGoLoby stores whether Home was chosen, and isClearChapter is reset so the next clear
        // takes the normal path.
        if(Singleton<DataManager>.Instance.ingame.isClearChapter)
        {
            base.OnCompleteCloseAniamtion();

            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupChapterClear>(0.7f, true);
            Singleton<DataManager>.Instance.ingame.isGoLoby = this.selectBtnType == BUTTON_SELECT_TYPE.HOME;
            Singleton<DataManager>.Instance.ingame.isClearChapter = false;
        }
        else
        {
            AdManager.Instance.HideBottomBanner();
            // The base close handling and the scene change wait until CheckInterstitial invokes
            // this callback. Invoke calls GoNextStage or GoHome by name after 0.2 s, so renaming
            // either method breaks these strings.
            AdManager.Instance.CheckInterstitial(
                () =>
                {
                    base.OnCompleteCloseAniamtion();

                    if (this.selectBtnType == BUTTON_SELECT_TYPE.NEXT)
                        Invoke("GoNextStage", 0.2f);
                    else
                        Invoke("GoHome", 0.2f);
                });
        }
    }

    public override void Close()
    {
        // Stops a star sequence that is still running.
        if(this.m_coroutineStar != null)
        {
            StopCoroutine(this.m_coroutineStar);
        }

        this.m_audioBG.Stop();

        base.Close();
    }

    protected override void AddButtonEvent()
    {
        this.m_btnNext.onClick.AddListener(OnClickContinue);
        this.m_btnHome.onClick.AddListener(OnClickHome);

        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        this.m_btnNext.onClick.RemoveListener(OnClickContinue);
        this.m_btnHome.onClick.RemoveListener(OnClickHome);

        base.RemoveButtonEvent();
    }

    void OnClickContinue()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		
        this.selectBtnType = BUTTON_SELECT_TYPE.NEXT;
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
            Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)"));
        this.m_textScore.text = string.Format("{0} {1}", Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(2)"), Singleton<DataManager>.Instance.ingame.score);
        TimeSpan playTime = TimeSpan.FromSeconds(Singleton<DataManager>.Instance.ingame.playTime);
        // Minutes are floored from TotalMinutes, so they can exceed 59. For example, 125 seconds
        // shows as "2:05".
        this.m_textPlayTime.text = string.Format("{0}:{1:D2}", Mathf.FloorToInt((float)playTime.TotalMinutes), playTime.Seconds);
        this.m_textCoin.text = string.Format("x {0}", Singleton<DataManager>.Instance.ingame.coin);
        this.m_textMineral.text = string.Format("x {0}", Singleton<DataManager>.Instance.ingame.mineral);
        this.m_textNext.text = Singleton<TranslateManager>.Instance.GetTranslateText("Next");

        SetMission();
    }

    IEnumerator PlayStarEffect()
    {
        // Each of the three slots waits 0.3 s whether lit or not. With clearStar 2, the first two
        // stars animate with a sound and the third slot is only a pause, so the buttons appear
        // about 1.2 s after the start.
        for (int i = 0, count = this.m_arrayStarItem.Length; i < count; i++)
        {
            if(i < Singleton<DataManager>.Instance.ingame.clearStar)
            {
                this.m_arrayStarItem[i].PlayEnableAnimation();

                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.STAGE_CLEAR);
            }

            yield return new WaitForSeconds(0.3f);
        }

        // Cleared once the lighting loop ends; the last wait and the button reveal still run after
        // this point.
        this.m_coroutineStar = null;

        yield return new WaitForSeconds(0.3f);

        this.m_btnNext.gameObject.SetActive(true);
        this.m_btnHome.gameObject.SetActive(true);

        this.m_isPlayStartEffect = false;
    }
    
    void CreateStar()
    {
        // The array is made once and kept across enables. Only empty slots get a new instance from
        // the UIStarItem resource, so re-enabling reuses the existing stars.
        if (this.m_arrayStarItem == null)
            this.m_arrayStarItem = new UIStarItem[3];

        for (int i = 0, count = this.m_arrayStarItem.Length; i < count; i++)
        {
            if (this.m_arrayStarItem[i] != null)
                continue;

            this.m_arrayStarItem[i] = GameObject.Instantiate(Resources.Load<GameObject>("UIStarItem")).GetComponent<UIStarItem>();
            this.m_arrayStarItem[i].transform.SetParent(m_transStar);
            // Stars sit at x -140, 0 and 140, with the middle one raised to y 50 and the outer two
            // at y 20.
            this.m_arrayStarItem[i].transform.localPosition = new Vector3((-140) + (140 * i), i == 1 ? 50f : 20f, 0f);
            // SetParent keeps the world transform by default, so local rotation and scale are
            // reset after parenting.
            this.m_arrayStarItem[i].transform.localEulerAngles = Vector3.zero;
            this.m_arrayStarItem[i].transform.localScale = Vector3.one;
        }
    }

    void SetMission()
    {
        // A mission row is shown only when its type is not NONE. For NONE, the sprite and text
        // lookups return null and the sprite width counts as 0.
        m_objTarget1.SetActive(Singleton<DataManager>.Instance.ingame.missionData1.type != LEVEL_MISSION_TYPE.NONE);
        m_objTarget2.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE);

        m_imgTarget1.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData1.type);
        m_imgTarget2.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData2.type);

        m_imgTarget1.SetNativeSize();
        m_imgTarget2.SetNativeSize();

        // Each row's text is the goal label followed by the ResultStage(3) text when IsClear is
        // true, otherwise the ResultStage(4) text.
        m_textTarget1.text = string.Format("{0} {1}", GetMissionText(Singleton<DataManager>.Instance.ingame.missionData1.type), Singleton<DataManager>.Instance.ingame.missionData1.IsClear() ? Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(4)"));
        m_textTarget2.text = string.Format("{0} {1}", GetMissionText(Singleton<DataManager>.Instance.ingame.missionData2.type), Singleton<DataManager>.Instance.ingame.missionData2.IsClear() ? Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(4)"));

        float spriteWidth1 = Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.NONE ? 0f : m_imgTarget1.sprite.rect.width;
        float spriteWidth2 = Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.NONE ? 0f : m_imgTarget2.sprite.rect.width;
        // Text width is capped at 400 for placement. An icon 60 wide with text 300 wide puts the
        // icon at x -150 and the text at x 30.
        float textRealWidth1 = Mathf.Min(m_textTarget1.preferredWidth, 400f);
        float textRealWidth2 = Mathf.Min(m_textTarget2.preferredWidth, 400f);

        m_imgTarget1.transform.localPosition = new Vector3((textRealWidth1 / 2f) * -1f, 0f, 0f);
        m_imgTarget2.transform.localPosition = new Vector3((textRealWidth2 / 2f) * -1f, 0f, 0f);

        m_textTarget1.transform.localPosition = new Vector3((spriteWidth1 / 2f), 0f, 0f);
        m_textTarget2.transform.localPosition = new Vector3((spriteWidth2 / 2f), 0f, 0f);
    }

    /// <summary>
    /// Maps a mission type to its icon sprite; any type not listed, including NONE, gives null.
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
    /// Returns the translated goal label for a mission type, or null for any type not listed.
    /// </summary>
    string GetMissionText(LEVEL_MISSION_TYPE type)
    {
        switch(type)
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
    /// Advances the level through ControlManager, switches the PVE state to OUT_GAME, then goes
    /// back a scene.
    /// </summary>
    void GoNextStage()
    {
        Singleton<ControlManager>.Instance.stage.SetNextLevel();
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
        NEXT,
        HOME,
    }
}

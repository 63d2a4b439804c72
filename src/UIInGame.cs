/*
 * Drives the in-game heads-up display, built from TextMesh and SpriteRenderer objects, by
 * mirroring score, coin, life, stage and mission progress held in DataManager's ingame and common
 * data. While the component is enabled it mutes background music and subscribes one setter to each
 * change event, then unsubscribes the same setters on disable. Each setter reads current values
 * from DataManager and rewrites only its own widgets, and OnEnable calls them all once so the
 * display is filled before any event fires. Two mission slots, missionData1 and missionData2, each
 * pick an icon and label by their LEVEL_MISSION_TYPE, and slot 2 is hidden when its type is NONE.
 */
using UnityEngine;

public class UIInGame : MonoBehaviour
{
    /// <summary>
    /// The mission setters restart these with Play("CoinMapTimeAnimation", -1, 0f): layer -1 lets
    /// the Animator find the state by name, and time 0 replays it from the start on every update.
    /// </summary>
    public Animator m_animMissionIcon1, m_animMissionText1, m_animMissionIcon2, m_animMissionText2;

    public SpriteRenderer m_spriteMission1, m_spriteMission2;

    public TextMesh m_textTarget, m_textNumMission1, m_textNumMission2, m_textMission1, m_textMission2, m_textChapter, m_textLevel, m_textLevelValue, m_textScore, m_textScoreValue, m_textCoin;

    /// <summary>
    /// SetLife shows the first uilife entries of this array and hides the rest.
    /// </summary>
    public GameObject[] m_arrayLife;
    public GameObject m_objCoinTime;
    public TextMesh m_textCoinTimeFirst, m_textCoinTimeSecond;
    public Animator m_animCoinTime;

    public Sprite m_spriteBlock, m_spriteMithril, m_spriteCoin, m_spritePassword, m_spriteMonster, m_spriteBoss;
	
    /// <summary>
    /// The last countdown value written to the coin timer. It starts at 0, so if the first computed
    /// remaining time is also 0, the timer text and animation are not touched.
    /// </summary>
    int coinTime;

    void OnEnable()
    {
        // OnDisable passes false, so the music is muted only while this display is enabled.
        SoundManager.Instance.MuteBGM(true);

        // Each listener added here is removed in OnDisable with the same method. This keeps
        // repeated enable and disable cycles from stacking duplicate callbacks.
        Singleton<DataManager>.Instance.ingame.eventChangeScore.AddListener(SetScore);
        Singleton<DataManager>.Instance.common.eventChangeUICoin.AddListener(SetCoin);
        Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.AddListener(SetBlock);
        Singleton<DataManager>.Instance.ingame.eventChangeMonster.AddListener(SetMonster);
        Singleton<DataManager>.Instance.ingame.eventChangeUIMeteor.AddListener(SetMeteor);
        Singleton<DataManager>.Instance.ingame.eventChangeUILife.AddListener(SetLife);
        Singleton<DataManager>.Instance.ingame.eventChangePlayTime.AddListener(SetCoinTime);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
		
        // A PvE state change reruns SetData, which updates slot 2 visibility, the icons, the stage
        // text and the coin timer, but not the mission count or label texts.
        CommonData.m_eventChangePveState.AddListener(SetData);
          
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.NONE);
        
        // For each slot, only the text setter that matches that slot's mission type writes
        // anything, so the order of the setters below does not change the result.
        SetData();
        SetScore();
        SetCoin();
        SetBlock();
        SetMeteor();
        SetMonster();
        SetPassword();
        SetBoss();
        SetCoinTarget();
        SetLife();
        SetTranslate();
    }

    void OnDisable()
    {
        SoundManager.Instance.MuteBGM(false);

        Singleton<DataManager>.Instance.ingame.eventChangeScore.RemoveListener(SetScore);
        Singleton<DataManager>.Instance.common.eventChangeUICoin.RemoveListener(SetCoin);
        Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.RemoveListener(SetBlock);
        Singleton<DataManager>.Instance.ingame.eventChangeMonster.RemoveListener(SetMonster);
        Singleton<DataManager>.Instance.ingame.eventChangeUIMeteor.RemoveListener(SetMeteor);
        Singleton<DataManager>.Instance.ingame.eventChangeUILife.RemoveListener(SetLife);
        Singleton<DataManager>.Instance.ingame.eventChangePlayTime.RemoveListener(SetCoinTime);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);

        CommonData.m_eventChangePveState.RemoveListener(SetData);
    }

    void ChangeState()
    {
        SetData();
    }

    void SetData()
    {
        // Slot 1 widgets are never hidden here; only slot 2's icon, count and label depend on its
        // type.
        m_spriteMission2.gameObject.SetActive(!(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.NONE));
        m_textNumMission2.gameObject.SetActive(!(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.NONE));
        m_textMission2.gameObject.SetActive(!(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.NONE));

        SetMissionImage();
        SetStageInfo();
        SetCoinTime();
    }

    /// <summary>
    /// Each slot gets the sprite for BRICK_BREAK, METEOR, MONSTER, COIN_BONUS or BOSS. Any other
    /// type, such as PASSWORD or NONE, leaves that slot's previous sprite in place.
    /// </summary>
    void SetMissionImage()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
        {
            m_spriteMission1.sprite = m_spriteBlock;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.METEOR)
        {
            m_spriteMission1.sprite = m_spriteMithril;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.MONSTER)
        {
            m_spriteMission1.sprite = m_spriteMonster;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            m_spriteMission1.sprite = m_spriteCoin;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BOSS)
        {
            m_spriteMission1.sprite = m_spriteBoss;
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
        {
            m_spriteMission2.sprite = m_spriteBlock;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.METEOR)
        {
            m_spriteMission2.sprite = m_spriteMithril;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.MONSTER)
        {
            m_spriteMission2.sprite = m_spriteMonster;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            m_spriteMission2.sprite = m_spriteCoin;
        }
        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BOSS)
        {
            m_spriteMission2.sprite = m_spriteBoss;
        }

        // The coin-time widget follows slot 1 only, so a COIN_BONUS mission in slot 2 does not
        // show it.
        m_objCoinTime.SetActive(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS);
    }

    void SetScore()
    {
        m_textScoreValue.text = Singleton<DataManager>.Instance.ingame.score.ToString();
    }

    void SetCoin()
    {
        m_textCoin.text = Singleton<DataManager>.Instance.common.uiCoin.ToString();
    }

    /// <summary>
    /// Runs on every change to the broken-block count and shows progress as broken over max, for
    /// example "12/40". It clears the slot label, so only the count is visible, and replays just
    /// the text animation.
    /// </summary>
    void SetBlock()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
        {
            m_textMission1.text = string.Empty;
            m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakBlock, Singleton<DataManager>.Instance.ingame.maxBreakBlock);

            m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0f);
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
        {
            m_textMission2.text = string.Empty;
            m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakBlock, Singleton<DataManager>.Instance.ingame.maxBreakBlock);

            m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0f);
        }
    }

    /// <summary>
    /// Uses the uimeteor counter against maxMeteor. Unlike the block and monster setters, it also
    /// replays the icon animation.
    /// </summary>
    void SetMeteor()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.METEOR)
        {
            m_textMission1.text = string.Empty;
            m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uimeteor, Singleton<DataManager>.Instance.ingame.maxMeteor);

            m_animMissionIcon1.Play("CoinMapTimeAnimation", -1, 0f);
            m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0f);
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.METEOR)
        {
            m_textMission2.text = string.Empty;
            m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uimeteor, Singleton<DataManager>.Instance.ingame.maxMeteor);

            m_animMissionIcon2.Play("CoinMapTimeAnimation", -1, 0f);
            m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0f);
        }
    }

    /// <summary>
    /// Same pattern as SetBlock, using breakMonster over maxMonster, for example "3/5".
    /// </summary>
    void SetMonster()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.MONSTER)
        {
            m_textMission1.text = string.Empty;
            m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakMonster, Singleton<DataManager>.Instance.ingame.maxMonster);

            m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0f);
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.MONSTER)
        {
            m_textMission2.text = string.Empty;
            m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakMonster, Singleton<DataManager>.Instance.ingame.maxMonster);

            m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0f);
        }
    }

    /// <summary>
    /// Not subscribed to any event, so the literal, untranslated "Password" label is written only
    /// in OnEnable.
    /// </summary>
    void SetPassword()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.PASSWORD)
        {
            m_textMission1.text = "Password";
            m_textNumMission1.text = string.Empty;
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.PASSWORD)
        {
            m_textMission2.text = "Password";
            m_textNumMission2.text = string.Empty;
        }
    }

    /// <summary>
    /// Boss and coin-target labels come from translation keys, but only in OnEnable; a language
    /// change runs SetTranslate, which does not touch them.
    /// </summary>
    void SetBoss()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BOSS)
        {
            m_textMission1.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");
            m_textNumMission1.text = string.Empty;
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BOSS)
        {
            m_textMission2.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");
            m_textNumMission2.text = string.Empty;
        }
    }

    void SetCoinTarget()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            m_textMission1.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-1)");
            m_textNumMission1.text = string.Empty;
        }

        if (Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            m_textMission2.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-1)");
            m_textNumMission2.text = string.Empty;
        }
    }

    /// <summary>
    /// Example: with 5 life objects and uilife 3, indices 0 to 2 are shown and 3 to 4 are hidden. A
    /// uilife of 0 or less hides all of them, and a value above the array length shows all of them.
    /// </summary>
    void SetLife()
    {
        for (int i = 0, max = m_arrayLife.Length; i < max; i++)
        {
            if (i < Singleton<DataManager>.Instance.ingame.uilife)
            {
                m_arrayLife[i].SetActive(true);

            }
            else
            {
                m_arrayLife[i].SetActive(false);

            }
        }
    }

    void SetStageInfo()
    {
        // The chapter comes from the selected chapter index alone, while the level needs both the
        // chapter and level selections.
        ChapterData chapter = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);
        LevelData level = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);

        m_textChapter.text = Singleton<TranslateManager>.Instance.GetTranslateText(chapter.translate);
        m_textLevel.text = Singleton<TranslateManager>.Instance.GetTranslateText("Level");
        m_textLevelValue.text = level.index.ToString();

        // Widths are read from the renderers right after the texts are set, so they match the new
        // strings.
        float levelSize = m_textLevel.GetComponent<MeshRenderer>().bounds.size.x;
        float levelValueSize = m_textLevelValue.GetComponent<MeshRenderer>().bounds.size.x;

        // Shifts the label left by half the value's width and the value right by half the label's
        // width, with a 0.05 gap on each. Example: label width 0.6 and value width 0.2 give the
        // label x = -0.15 and the value x = 0.35.
        m_textLevel.transform.localPosition = new Vector3(levelValueSize / -2 - 0.05f, -0.2f, -1);
        m_textLevelValue.transform.localPosition = new Vector3(levelSize / 2 + 0.05f, -0.2f, -1);
    }

    void SetCoinTime()
    {
        // Remaining seconds are coinMapMaxTime minus playTime, rounded and clamped at 0. Example:
        // 30 - 12.6 = 17.4, which becomes 17. This runs on every play-time event even when the
        // coin widget is hidden.
        int time = Mathf.RoundToInt(BaseData.coinMapMaxTime - Singleton<DataManager>.Instance.ingame.playTime);
        time = Mathf.Max(0, time);

        if (time != coinTime)
        {
            coinTime = time;
            m_animCoinTime.Play("CoinMapTimeAnimation", -1, 0f);

            // D2 always gives at least two digits here, because time is at most 30 and never
            // negative. For example, 7 becomes "07".
            string timeString = string.Format("{0:D2}", time);
 
            // The First text gets the ones digit and Second the tens digit. Example: "17" puts "7"
            // in First and "1" in Second.
            m_textCoinTimeFirst.text = timeString[1].ToString();
            m_textCoinTimeSecond.text = timeString[0].ToString();
        }   
    }

    /// <summary>
    /// Runs on language change and updates only the target and score captions.
    /// </summary>
    void SetTranslate()
    {
        m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(1)");
        m_textScore.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(2)");
    }

}

/*
 * Drives the PvE in-game HUD. It covers up to two mission slots with icons, progress text and
 * completion marks, as well as score, coin, lives, chapter and level titles, and a countdown for
 * coin-bonus missions. OnEnable subscribes each setter to its data event and then, when a first
 * mission exists, lays out the whole HUD once. Every mission setter writes only to slots whose
 * mission type matches it and then re-evaluates both completion marks. All values are read live
 * from the shared DataManager singleton instead of being cached here.
 */
using UnityEngine;

public class UIPveGame : MonoBehaviour
{
	public Animator m_animMissionIcon1;
	public Animator m_animMissionText1;

	public Animator m_animMissionIcon2;
	public Animator m_animMissionText2;

	public SpriteRenderer m_spriteMission1;
	public SpriteRenderer m_spriteMission2;

	/// <summary>
	/// The trailing comments on these fields give sample contents of each label.
	/// </summary>
	public TextMesh m_textTarget; // Goal
	public TextMesh m_textNumMission1; // 12/20
	public TextMesh m_textNumMission2; // 12/20

	public TextMesh m_textMission1; // Block
	public TextMesh m_textMission2; // Block

	public TextMesh m_textChapter; // 1-Classroom
	public TextMesh m_textLevel;
	public TextMesh m_textLevelValue;
	public TextMesh m_textScore; // Score
	public TextMesh m_textScoreValue; // Score
	public TextMesh m_textCoin;

	public GameObject m_objComplete1;
	public GameObject m_objComplete2;

	/// <summary>
	/// Life icons, toggled on in index order up to the current life count.
	/// </summary>
	public GameObject[] m_arrayLife;

	public GameObject m_objCoinTime;
	public TextMesh m_textCoinTimeFirst;
	public TextMesh m_textCoinTimeSecond;
	public Animator m_animCoinTime;

	public Sprite m_spriteBlock;
	public Sprite m_spriteMithril;
	public Sprite m_spriteCoin;
	public Sprite m_spritePassword;
	public Sprite m_spriteMonster;
	public Sprite m_spriteBoss;
	public Sprite m_spriteRescue;

	/// <summary>
	/// Last countdown value shown, used so that the digits and their animation update only when the
	/// whole second changes.
	/// </summary>
	int coinTime = 0;

	void OnEnable()
	{
		Singleton<DataManager>.Instance.ingame.eventChangeScore.AddListener(SetScore);
		Singleton<DataManager>.Instance.common.eventChangeUICoin.AddListener(SetCoin);
		Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.AddListener(SetBlock);
		Singleton<DataManager>.Instance.ingame.eventChangeMonster.AddListener(SetMonster);
		Singleton<DataManager>.Instance.ingame.eventChangeUIMeteor.AddListener(SetMeteor);
		Singleton<DataManager>.Instance.ingame.eventChangeUILife.AddListener(SetLife);
		Singleton<DataManager>.Instance.ingame.eventChangeUIRescueCount.AddListener(SetRescueTarget);
		Singleton<DataManager>.Instance.ingame.eventChangePlayTime.AddListener(SetCoinTime);
		Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
		// Changes to the PvE state rerun SetData, which rebuilds mission visibility, icons and the
		// countdown.
		CommonData.m_eventChangePveState.AddListener(SetData);

		// Without a first mission the HUD is not filled in, but the listeners above stay
		// registered and are removed in OnDisable.
		if(Singleton<DataManager>.Instance.ingame.missionData1 == null)
			return;

		// SetData runs before the per-mission setters so that slot visibility and icons are in
		// place before any text is written.
		MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.NONE);
		SetData();
		SetStageInfo();
		SetScore();
		SetCoin();
		SetBlock();
		SetMeteor();
		SetMonster();
		SetPassword();
		SetRescueTarget();
		SetBoss();
		SetCoinTarget();
		SetLife();
		SetTranslate();
	}

	void OnDisable()
	{
		Singleton<DataManager>.Instance.ingame.eventChangeScore.RemoveListener(SetScore);
		Singleton<DataManager>.Instance.common.eventChangeUICoin.RemoveListener(SetCoin);
		Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.RemoveListener(SetBlock);
		Singleton<DataManager>.Instance.ingame.eventChangeMonster.RemoveListener(SetMonster);
		Singleton<DataManager>.Instance.ingame.eventChangeUIMeteor.RemoveListener(SetMeteor);
		Singleton<DataManager>.Instance.ingame.eventChangeUILife.RemoveListener(SetLife);
		Singleton<DataManager>.Instance.ingame.eventChangeUIRescueCount.RemoveListener(SetRescueTarget);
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
		// A second slot whose mission type is NONE has its icon, count and label hidden.
		m_spriteMission2.gameObject.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE);
		m_textNumMission2.gameObject.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE);
		m_textMission2.gameObject.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE);

		SetMissionImage();

		SetCoinTime();

	}

	void SetMissionImage()
	{
		m_spriteMission1.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData1.type);
		m_spriteMission2.sprite = GetMissionSprite(Singleton<DataManager>.Instance.ingame.missionData2.type);
		// The coin countdown is visible only when the first mission is COIN_BONUS, regardless of
		// the second slot.
		m_objCoinTime.SetActive(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS);
	}

	/// <summary>
	/// Maps a mission type to its slot icon. NONE and any unlisted type give null, which leaves the
	/// renderer without a sprite.
	/// </summary>
	Sprite GetMissionSprite(LEVEL_MISSION_TYPE type)
	{
		switch(type)
		{
		case LEVEL_MISSION_TYPE.BRICK_BREAK:
			return m_spriteBlock;
		case LEVEL_MISSION_TYPE.PASSWORD:
			return m_spritePassword;
		case LEVEL_MISSION_TYPE.METEOR:
			return m_spriteMithril;
		case LEVEL_MISSION_TYPE.COIN_BONUS:
			return m_spriteCoin;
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

	void SetScore()
	{
		m_textScoreValue.text = Singleton<DataManager>.Instance.ingame.score.ToString();
	}

	void SetCoin()
	{
		m_textCoin.text = Singleton<DataManager>.Instance.common.uiCoin.ToString();
	}

	void SetBlock()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
		{
			m_textMission1.text = string.Empty;
			// The progress text shows broken blocks against the target, e.g. "12/20". The label is
			// cleared so that only the count shows.
			m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakBlock, Singleton<DataManager>.Instance.ingame.maxBreakBlock);
			m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0);
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BRICK_BREAK)
		{
			m_textMission2.text = string.Empty;
			m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakBlock, Singleton<DataManager>.Instance.ingame.maxBreakBlock);
			m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0);
		}

		SetMissionComplete();
	}

	void SetMeteor()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.METEOR)
		{
			m_textMission1.text = string.Empty;
			m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uimeteor, Singleton<DataManager>.Instance.ingame.maxMeteor);
			// Meteor progress is the only kind that also pulses the mission icon as well as the
			// text.
			m_animMissionIcon1.Play("CoinMapTimeAnimation", -1, 0);
			m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0);
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.METEOR)
		{
			m_textMission2.text = string.Empty;
			m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uimeteor, Singleton<DataManager>.Instance.ingame.maxMeteor);
			m_animMissionIcon2.Play("CoinMapTimeAnimation", -1, 0);
			m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0);
		}

		SetMissionComplete();
	}

	void SetMonster()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.MONSTER)
		{
			m_textMission1.text = string.Empty;
			m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakMonster, Singleton<DataManager>.Instance.ingame.maxMonster);
			m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0);
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.MONSTER)
		{
			m_textMission2.text = string.Empty;
			m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.breakMonster, Singleton<DataManager>.Instance.ingame.maxMonster);
			m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0);
		}

		SetMissionComplete();
	}

	void SetPassword()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.PASSWORD)
		{
			// The password mission shows a fixed, untranslated label and no count.
			m_textMission1.text = "Password";
			m_textNumMission1.text = string.Empty;
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.PASSWORD)
		{
			m_textMission2.text = "Password";
			m_textNumMission2.text = string.Empty;
		}

		SetMissionComplete();
	}

	void SetBoss()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.BOSS)
		{
			// The boss and coin-bonus missions show a translated goal text in place of a count.
			m_textMission1.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");
			m_textNumMission1.text = string.Empty;
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.BOSS)
		{
			m_textMission2.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");
			m_textNumMission2.text = string.Empty;
		}

		SetMissionComplete();
	}

	void SetCoinTarget()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS)
		{
			m_textMission1.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-1)");
			m_textNumMission1.text = string.Empty;
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
		{
			m_textMission2.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-1)");
			m_textNumMission2.text = string.Empty;
		}

		SetMissionComplete();
	}

	void SetRescueTarget()
	{
		if(Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.RESCUE)
		{
			m_textMission1.text = string.Empty;
			m_textNumMission1.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uirescuePerson, Singleton<DataManager>.Instance.ingame.maxRescuePerson);
			m_animMissionText1.Play("CoinMapTimeAnimation", -1, 0);
		}

		if(Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.RESCUE)
		{
			m_textMission2.text = string.Empty;
			m_textNumMission2.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.uirescuePerson, Singleton<DataManager>.Instance.ingame.maxRescuePerson);
			m_animMissionText2.Play("CoinMapTimeAnimation", -1, 0);
		}

		SetMissionComplete();
	}

	void SetMissionComplete()
	{
		// A slot's complete mark appears only when it holds a real mission and that mission
		// reports IsClear.
		m_objComplete1.SetActive(Singleton<DataManager>.Instance.ingame.missionData1.type != LEVEL_MISSION_TYPE.NONE && Singleton<DataManager>.Instance.ingame.missionData1.IsClear());
		m_objComplete2.SetActive(Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.NONE && Singleton<DataManager>.Instance.ingame.missionData2.IsClear());
	}

	void SetLife()
	{
		// With uilife 2 and three icons, icons 0 and 1 are shown and icon 2 is hidden. Lives
		// beyond the array length are simply not drawn.
		for(int i = 0, max = m_arrayLife.Length; i < max; i++)
		{
			if(i < Singleton<DataManager>.Instance.ingame.uilife)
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
		// The chapter and level come from the indices selected in CommonData.
		ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);
		LevelData levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);

		m_textChapter.text = Singleton<TranslateManager>.Instance.GetTranslateText(chapterData.translate);
		m_textLevel.text = Singleton<TranslateManager>.Instance.GetTranslateText("Level");
		m_textLevelValue.text = levelData.index.ToString();

		// The widths are measured after the new texts are assigned, so they match the rendered
		// strings.
		float levelWidth = m_textLevel.GetComponent<MeshRenderer>().bounds.size.x;
		float levelValueWidth = m_textLevelValue.GetComponent<MeshRenderer>().bounds.size.x;
		// The label is shifted left by half the value's width and the value right by half the
		// label's width, with 0.05 of padding on each side. For example, a label 1.0 wide and a
		// value 0.4 wide put the label at x = -0.25 and the value at x = 0.55.
		m_textLevel.transform.localPosition = new Vector3(levelValueWidth / -2f - 0.05f, -0.2f, -1f);
		m_textLevelValue.transform.localPosition = new Vector3(levelWidth / 2f + 0.05f, -0.2f, -1f);

		AutoChapterFontSize();
	}

	void AutoChapterFontSize()
	{
		// Resetting to 36 first means a short chapter name regrows after a long one had shrunk the
		// font.
		m_textChapter.fontSize = 36;
		MeshRenderer meshRenderer = m_textChapter.GetComponent<MeshRenderer>();

		// Each pass lowers the font size by one until the rendered width is at most 2.5 units.
		while(meshRenderer.bounds.size.x > 2.5f)
		{
			m_textChapter.fontSize--;
		}
	}

	void SetCoinTime()
	{
		// The countdown runs only while a coin-bonus mission is active, so this returns at once
		// for other stages, even though it is called on every play-time change.
		if(!Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.COIN_BONUS))
			return;

		// The value is the remaining whole seconds, clamped so it never goes below zero. For
		// example, a limit of 60 and a playTime of 47.3 give 12.7, which rounds to 13.
		int time = Mathf.RoundToInt(BaseData.coinMapMaxTime - Singleton<DataManager>.Instance.ingame.playTime);
		time = Mathf.Max(0, time);

		// Comparing against coinTime keeps the pulse animation from restarting on play-time events
		// within the same second.
		if(time != coinTime)
		{
			coinTime = time;
			m_animCoinTime.Play("CoinMapTimeAnimation", -1, 0);
			// D2 pads to two digits, so 7 becomes "07". The first text gets the ones digit and the
			// second text gets the tens digit.
			string str = string.Format("{0:D2}", time);
			m_textCoinTimeFirst.text = str[1].ToString();
			m_textCoinTimeSecond.text = str[0].ToString();
		}
	}

	void SetTranslate()
	{
		// This reruns on language change so that the static labels follow the selected language.
		m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(1)");
		m_textScore.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameUI(2)");
	}
}

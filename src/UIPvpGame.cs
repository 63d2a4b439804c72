/*
 * Drives the PvP in-game HUD, showing both players' names, flags, win and loss record, block
 * counts and life icons. OnEnable subscribes to the opponent's minimap and life events and to the
 * local block and life events, then fills everything once if the local participant is known. Each
 * setter reads live values from DataManager and touches only its own widgets.
 */
using UnityEngine;

public class UIPvpGame : MonoBehaviour
{
	public CustomTextMesh m_textRecord;

	public CustomTextMesh m_textwin;
	public CustomTextMesh m_textWinCount;
	public CustomTextMesh m_textLose;
	public CustomTextMesh m_textLoseCount;

	public CustomTextMesh m_textMyBlockCount;
	public CustomTextMesh m_textMyName;
	public CustomTextMesh m_textOtherBlockCount;
	public CustomTextMesh m_textOtherName;

	public SpriteRenderer m_spriteMyFlag;
	public SpriteRenderer m_spriteOtherFlag;

	public GameObject[] m_arrayObjMyLife;
	public GameObject[] m_arrayObjOtherLife;

	void OnEnable()
	{
		MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.NONE);
		Singleton<DataManager>.Instance.ingamePVP.eventChangeMinimap.AddListener(SetOtherBlockCount);
		Singleton<DataManager>.Instance.ingamePVP.eventChangeOtherLife.AddListener(SetOtherLife);
		Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.AddListener(SetMyBlockCount);
		Singleton<DataManager>.Instance.ingame.eventChangeUILife.AddListener(SetMyLife);

		// Without a local participant nothing is filled in yet, but the listeners above remain
		// active and are removed in OnDisable.
		if(Singleton<DataManager>.Instance.ingamePVP.myParticipant == null)
			return;
		
		SetText();
		SetMyBlockCount();
		SetOtherBlockCount();
		SetMyLife();
		SetOtherLife();
		SetFlag();
	}

	void OnDisable()
	{
		Singleton<DataManager>.Instance.ingamePVP.eventChangeMinimap.RemoveListener(SetOtherBlockCount);
		Singleton<DataManager>.Instance.ingamePVP.eventChangeOtherLife.RemoveListener(SetOtherLife);
		Singleton<DataManager>.Instance.ingame.eventChangeBreakBlockCount.RemoveListener(SetMyBlockCount);
		Singleton<DataManager>.Instance.ingame.eventChangeUILife.RemoveListener(SetMyLife);
	}

	void SetText()
	{
		m_textMyName.text = Singleton<DataManager>.Instance.ingamePVP.myParticipant.DisplayName;
		m_textOtherName.text = Singleton<DataManager>.Instance.ingamePVP.otherParticipant.DisplayName;
		m_textRecord.text = Singleton<TranslateManager>.Instance.GetTranslateText("PvP(1)");
		m_textwin.text = Singleton<TranslateManager>.Instance.GetTranslateText("PvP(2)");
		m_textLose.text = Singleton<TranslateManager>.Instance.GetTranslateText("PvP(3)");
		// The record shows the saved PvP win and loss totals, not the results of the current
		// match.
		m_textWinCount.text = Singleton<DataManager>.Instance.ingamePVP.m_saveData.win.ToString();
		m_textLoseCount.text = Singleton<DataManager>.Instance.ingamePVP.m_saveData.lose.ToString();
	}

	void SetOtherBlockCount()
	{
		// The opponent's count is the number of entries in their minimap block list.
		m_textOtherBlockCount.text = Singleton<DataManager>.Instance.ingamePVP.listOtherBlock.Count.ToString();
	}

	void SetMyBlockCount()
	{
		// The local count is the number of remaining mission blocks, which this reads whenever a
		// break-block event fires.
		m_textMyBlockCount.text = Singleton<DataManager>.Instance.ingame.listMissionBlockData.Count.ToString();
	}

	void SetOtherLife()
	{
		for(int i = 0, max = m_arrayObjOtherLife.Length; i < max; i++)
		{
			// A life icon is shown when its index is below the life count, so otherLife 2 lights
			// icons 0 and 1.
			m_arrayObjOtherLife[i].SetActive(i < Singleton<DataManager>.Instance.ingamePVP.otherLife);
		}
	}

	void SetMyLife()
	{
		for(int i = 0, max = m_arrayObjMyLife.Length; i < max; i++)
		{
			m_arrayObjMyLife[i].SetActive(i < Singleton<DataManager>.Instance.ingame.uilife);
		}
	}

	void SetFlag()
	{
		// Flag sprites are looked up by name as "<code>-hd". A lookup that returns null falls back
		// to "default-hd".
		m_spriteMyFlag.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, string.Format("{0}-hd", GPGSManager.Instance.GetCountryCode())) ?? SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, "default-hd");
		m_spriteOtherFlag.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, string.Format("{0}-hd", Singleton<DataManager>.Instance.ingamePVP.otherFlag)) ?? SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, "default-hd");
	}
}

/*
 * One mission row in the goal popup, set up from a mission's type. SetData switches between the
 * normal, boss and coin layouts, then sets the caption, the single matching icon and the count or
 * value text. Counts come from DataManager's in-game data rather than from the mission object, so
 * that data must already be loaded for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITargetItem : MonoBehaviour
{
	public GameObject m_objNormal = null;
	public GameObject m_objBoss = null;
	public GameObject m_objCoin = null;

	public Text m_textTarget = null;
	public Text m_textCount = null;
	public Text m_textTargetValue = null;
	public Text m_textBoss = null;

	public GameObject m_objMonster = null;
	public GameObject m_objBlock = null;
	public GameObject m_objMeteor = null;
	public GameObject m_objRescue = null;
	public Text m_textCoinExplain = null;

	#region Public
	public void SetData(ILevelMissionData missionData)
	{
		// NONE hides both the normal and boss layouts; COIN_BONUS shows the normal layout and the
		// coin layout together.
		m_objNormal.SetActive(missionData.type != LEVEL_MISSION_TYPE.BOSS && missionData.type != LEVEL_MISSION_TYPE.NONE);
		m_objBoss.SetActive(missionData.type == LEVEL_MISSION_TYPE.BOSS);
		m_objCoin.SetActive(missionData.type == LEVEL_MISSION_TYPE.COIN_BONUS);

		SetTargetText(missionData.type);
		SetActiveIcon(missionData.type);
		SetValue(missionData.type);
	}
	#endregion // Public

	#region Private
	private void SetTargetText(LEVEL_MISSION_TYPE type)
	{
		switch(type)
		{
		// NONE and BOSS leave m_textTarget untouched, so it keeps whatever an earlier SetData
		// wrote.
		case LEVEL_MISSION_TYPE.NONE:
			break;
		case LEVEL_MISSION_TYPE.BRICK_BREAK:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(1)");
			break;
		case LEVEL_MISSION_TYPE.PASSWORD:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(4)");
			break;
		case LEVEL_MISSION_TYPE.METEOR:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(3)");
			break;
		case LEVEL_MISSION_TYPE.RESCUE:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Mission(18)");
			break;
		case LEVEL_MISSION_TYPE.COIN_BONUS:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-1)");
			// The coin explanation uses BaseData.coinMapMaxTime as its format argument.
			m_textCoinExplain.text = string.Format(Singleton<TranslateManager>.Instance.GetTranslateText("Goal(5-2)"), BaseData.coinMapMaxTime);
			break;
		case LEVEL_MISSION_TYPE.MONSTER:
			m_textTarget.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(2)");
			break;
		case LEVEL_MISSION_TYPE.BOSS:
			m_textBoss.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(6)");
			break;
		}
	}

	private void SetActiveIcon(LEVEL_MISSION_TYPE type)
	{
		// At most one icon is active; PASSWORD, COIN_BONUS, BOSS and NONE show none.
		m_objMonster.SetActive(type == LEVEL_MISSION_TYPE.MONSTER);
		m_objBlock.SetActive(type == LEVEL_MISSION_TYPE.BRICK_BREAK);
		m_objMeteor.SetActive(type == LEVEL_MISSION_TYPE.METEOR);
		m_objRescue.SetActive(type == LEVEL_MISSION_TYPE.RESCUE);
	}

	private void SetValue(LEVEL_MISSION_TYPE type)
	{
		switch (type)
		{
		case LEVEL_MISSION_TYPE.NONE:
			break;
		case LEVEL_MISSION_TYPE.BRICK_BREAK:
			m_textCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.ingame.maxBreakBlock);
			break;
		case LEVEL_MISSION_TYPE.PASSWORD:
			// Concatenates each entry's number in list order, so entries 3, 0, 7 give "x307".
			string password = string.Empty;

			for (int i = 0, max = Singleton<DataManager>.Instance.ingame.listPasswordData.Count; i < max; ++i)
			{
				password += Singleton<DataManager>.Instance.ingame.listPasswordData[i].number;
			}

			m_textTargetValue.text = string.Format("x{0}", password);
			break;
		case LEVEL_MISSION_TYPE.METEOR:
			m_textCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.ingame.maxMeteor);
			break;
		case LEVEL_MISSION_TYPE.RESCUE:
			m_textCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.ingame.listRescueData.Count);
			break;
		case LEVEL_MISSION_TYPE.COIN_BONUS:
			m_textTargetValue.text = "Bounus coin map";
			break;
		case LEVEL_MISSION_TYPE.MONSTER:
			m_textCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.ingame.maxMonster);
			break;
		case LEVEL_MISSION_TYPE.BOSS:
			break;
		}

		// Visibility is set after the switch for every type, so a count or value left over from an
		// earlier mission is hidden even when the switch skipped it.
		m_textCount.gameObject.SetActive(type == LEVEL_MISSION_TYPE.BRICK_BREAK || type == LEVEL_MISSION_TYPE.METEOR || type == LEVEL_MISSION_TYPE.MONSTER || type == LEVEL_MISSION_TYPE.RESCUE);
		m_textTargetValue.gameObject.SetActive(type == LEVEL_MISSION_TYPE.COIN_BONUS || type == LEVEL_MISSION_TYPE.PASSWORD);
	}
	#endregion // Private
}

/*
 * Shows the auto-item marker only while the in-game auto state is on, and refreshes it whenever
 * that state changes. Each frame it writes the applied auto item's remaining time.
 */
using UnityEngine;

public class UIAutoIcon : MonoBehaviour
{
	public GameObject m_objRoot;
	public TextMesh m_textTime;

	private ApplyItemData m_itemData;

	void OnEnable()
	{
		// The listener is added here and removed in OnDisable, and the immediate call syncs the
		// marker with the current state.
		Singleton<DataManager>.Instance.ingameItem.eventChangeAuto.AddListener(SetAuto);
		SetAuto();
	}

	void OnDisable()
	{
		Singleton<DataManager>.Instance.ingameItem.eventChangeAuto.RemoveListener(SetAuto);
	}

	void SetAuto()
	{
		m_objRoot.SetActive(Singleton<DataManager>.Instance.ingameItem.isAuto);
		if(Singleton<DataManager>.Instance.ingameItem.isAuto)
		{
			m_itemData = Singleton<DataManager>.Instance.ingameItem.GetApplyItemDataByType(ITEM_TYPE.AUTO);
		}
		else
		{
			m_itemData = null;
		}
	}

	void Update()
	{
		SetTime();
	}

	void SetTime()
	{
		if(m_itemData != null)
		{
			// F0 drops the decimals by rounding, so a time of 12.6 shows as 13.
			m_textTime.text = string.Format("{0:F0}", m_itemData.time);
		}
	}
}

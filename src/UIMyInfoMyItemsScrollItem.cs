/*
 * Builds the owned-items row. On enable it creates one cell per equipment entry in DataManager,
 * places the cells in a horizontal row, and fills each with its equipment data. The title is
 * translated on enable and on each language change until the section is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoMyItemsScrollItem : MonoBehaviour
{
    public Transform m_transRootItem;

    public Text m_textTitle;

	List<UIMyInfoItemsItems> m_listItem = new List<UIMyInfoItemsItems>();

	void OnEnable()
	{
		Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
		SetTranslate();

		SetItem();
		SetData();
	}

	void OnDisable()
	{
		Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
	}

	void SetItem()
	{
		// Only missing cells are created; cells from earlier enables are kept.
		while (m_listItem.Count < Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length)
		{
			UIMyInfoItemsItems itemsItem =
				GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoItemsItems")).GetComponent<UIMyInfoItemsItems>();
			itemsItem.transform.SetParent(m_transRootItem);
			itemsItem.transform.localEulerAngles = Vector3.zero;
			itemsItem.transform.localScale = Vector3.one;

			m_listItem.Add(itemsItem);
		}

		// Cells step 120 units right from x = -240, so five cells sit at -240, -120, 0, 120 and
		// 240. Positions are reapplied on every enable.
		for (int i = 0, max = m_listItem.Count; i < max; ++i)
		{
			this.m_listItem[i].transform.localPosition =
				new Vector3(-240f + (120f * i), 0f, 0f);
		}

	}

	void SetData()
	{
		for (int i = 0, max = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < max; ++i)
		{
			m_listItem[i].SetData(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i]);
		}
	}

	void SetTranslate()
	{
		this.m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("MyInfo_Myitem");
	}
}

/*
 * Builds the constellation section of the info screen. On every enable it instantiates enough row
 * prefabs to hold all constellations in groups of four, hands each row its slice of DataManager's
 * constellation array, and resizes the panel to fit. The title is translated on enable and again
 * whenever the language-change event fires, and that listener is removed on disable. Rows are only
 * ever added here, so m_listItem keeps them across enables.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoConstellationScrollItem : MonoBehaviour
{
    public Transform m_transTitle;
    public RectTransform m_rectTransform;
    public Transform m_transRootItem;
    public Text m_textTitle;

    List<UIMyInfoConstellationList> m_listItem = new List<UIMyInfoConstellationList>();

    void OnEnable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
        SetTranslate();

        SetItem();
        SetData();
        SetRectSize();
    }

    void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
    }

    void SetItem()
    {
        // This is ceiling division by four: 9 constellations give ((9-1)/4)+1 = 3 rows, 8 give 2,
        // and 1 gives 1.
        int itemCount = ((Singleton<DataManager>.Instance.constellation.arrayConstellationData.Length - 1) / 4) + 1;
        while (m_listItem.Count < itemCount)
        {
            // Each row is created from the named Resources prefab and parented under
            // m_transRootItem with its local transform reset.
            UIMyInfoConstellationList myInfoItem =
                GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoConstellationList")).GetComponent<UIMyInfoConstellationList>();
            myInfoItem.transform.SetParent(m_transRootItem);
            myInfoItem.transform.localPosition = Vector3.zero;
            myInfoItem.transform.localEulerAngles = Vector3.zero;
            myInfoItem.transform.localScale = Vector3.one;

            m_listItem.Add(myInfoItem);
        }
    }

    void SetData()
    {
        int count = ((Singleton<DataManager>.Instance.constellation.arrayConstellationData.Length - 1) / 4) + 1;
        for (int i = 0; i < count; ++i)
        {
            m_listItem[i].SetData(GetConstellationSplitData(i));

        }
    }

    List<ConstellationData> GetConstellationSplitData(int splitIndex)
    {
        List<ConstellationData> list = new List<ConstellationData>();

        // Takes indices splitIndex*4 through splitIndex*4+3 and skips any past the array end, so
        // the last row may hold fewer than four. With 9 entries, row 2 gets only index 8.
        for (int i = 0; i < 4; ++i)
        {
            int index = (splitIndex * 4) + i;
            if (index < Singleton<DataManager>.Instance.constellation.arrayConstellationData.Length)
            {
                list.Add(Singleton<DataManager>.Instance.constellation.arrayConstellationData[index]);
            }
        }

        return list;
    }

    //패널 조절
    void SetRectSize()
    {
        // Each row adds 210 units of height. For 3 rows, totalHeight is 628, the panel becomes 788
        // high (160 extra around the rows), and the title sits at y = 314. The width is fixed at
        // 100.
        float totalHeight = (m_listItem.Count * 210f) - 2f;


        this.m_rectTransform.sizeDelta =
            new Vector2(100,
                totalHeight + 160f);

        this.m_transTitle.localPosition =
            new Vector3(0f, totalHeight / 2f, 0f);
    }

    void SetTranslate()
    {
        this.m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(6)");
    }

}

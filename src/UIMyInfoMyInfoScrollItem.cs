/*
 * Builds the statistics section. On enable it instantiates one line prefab per MyInfoData entry in
 * DataManager, fills each line from the array in order, and sizes the panel to the line count.
 * Lines are only added, so a re-enabled section reuses the earlier ones. The title follows the
 * language-change event while the section is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoMyInfoScrollItem : MonoBehaviour
{
    public Transform m_transTitle;
    public RectTransform m_rectTransform;
    public Transform m_transRootItem;
    public Text m_textTitle;

    List<UIMyInfoMyInfoItems> m_listItem = new List<UIMyInfoMyInfoItems>();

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
        // Grows the list until there is one line per entry. Each new line comes from the Resources
        // prefab under m_transRootItem, with its local transform reset.
        while (m_listItem.Count < Singleton<DataManager>.Instance.myInfo.m_arrayMyInfo.Length)
        {
            UIMyInfoMyInfoItems myInfoItem = GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoMyInfoItems")).GetComponent<UIMyInfoMyInfoItems>();
            myInfoItem.transform.SetParent(m_transRootItem);
            myInfoItem.transform.localPosition = Vector3.zero;
            myInfoItem.transform.localEulerAngles = Vector3.zero;
            myInfoItem.transform.localScale = Vector3.one;

            m_listItem.Add(myInfoItem);
        }
    }

    void SetData()
    {
        for (int i = 0, max = Singleton<DataManager>.Instance.myInfo.m_arrayMyInfo.Length; i < max; ++i)
        {
            m_listItem[i].SetData(Singleton<DataManager>.Instance.myInfo.m_arrayMyInfo[i]);
        }
    }

    //패널 조절
    void SetRectSize()
    {
        // Each line adds 47 units of height. For 10 lines, totalHeight is 468, the panel is 548
        // high with 80 extra, and the title sits at y = 234.
        float totalHeight = (m_listItem.Count * 47f) - 2f;


        this.m_rectTransform.sizeDelta = new Vector2(100, totalHeight + 80f);

        this.m_transTitle.localPosition =
            new Vector3(0f, totalHeight / 2f, 0f);
    }

    void SetTranslate()
    {
        this.m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Lobby(2)");
    }

}

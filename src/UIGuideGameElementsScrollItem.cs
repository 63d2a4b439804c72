/*
 * Builds the game-elements guide list each time it is enabled. It pops pooled rows or returns them
 * until there is one row per guide table entry, then fills each row from its entry. Finally it
 * sizes the scroll content to the rows, using the vertical layout group's spacing in the height.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIGuideGameElementsScrollItem : MonoBehaviour
{
    public RectTransform            m_rectTrans;
    public Transform                m_transRootItem;
    public VerticalLayoutGroup      m_verticalLayoutGroup;

    private List<UIGuideGameElementsItem> m_listElementItem = new List<UIGuideGameElementsItem>();

    private void OnEnable()
    {
        SetElementItem();
        SetElementData();
        SetRectSize();
    }

    private void OnDisable()
    {
    }

    private void SetElementItem()
    {
        while (Singleton<DataManager>.Instance.guide.tableGuideDatas.Length > m_listElementItem.Count)
        {
            UIGuideGameElementsItem elementItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIGuideGameElementsItem>();
            elementItem.transform.SetParent(m_transRootItem);
            // Reset after reparenting so a pooled item starts at the parent's origin, unrotated,
            // at unit scale.
            elementItem.transform.localPosition = Vector3.zero;
            elementItem.transform.localEulerAngles = Vector3.zero;
            elementItem.transform.localScale = Vector3.one;
            m_listElementItem.Add(elementItem);
        }

        while (Singleton<DataManager>.Instance.guide.tableGuideDatas.Length < m_listElementItem.Count)
        {
            // Surplus rows go back to the pool, taken from the front of the list.
            UIGuideGameElementsItem elementItem = m_listElementItem[0];
            MonoSingleton<PoolingManager>.Instance.PushItem<UIGuideGameElementsItem>(elementItem);
            m_listElementItem.Remove(elementItem);
        }
    }

    private void SetElementData()
    {
        for (int i = 0, iMax = Singleton<DataManager>.Instance.guide.tableGuideDatas.Length; i < iMax; ++i)
        {
            m_listElementItem[i].SetData(Singleton<DataManager>.Instance.guide.tableGuideDatas[i]);
        }
    }

    private void SetRectSize()
    {
        // Assumes 100-unit rows; for example, 4 rows with spacing 10 give 430, plus 100 padding
        // makes 530.
        float itemHeight = (m_listElementItem.Count * 100) + ((m_listElementItem.Count - 1) * m_verticalLayoutGroup.spacing);
        m_rectTrans.sizeDelta = new Vector2(100, itemHeight + 100);
    }
}

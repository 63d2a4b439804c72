/*
 * Lays out one row of constellation cells. SetData first grows or shrinks the cell list to match
 * the data count, then positions and fills each cell in order. m_listItem persists across calls,
 * so existing cells are reused and the difference is exchanged with PoolingManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMyInfoConstellationList : MonoBehaviour
{
    List<ConstellationData> m_listData;
    List<UIMyInfoConstellationItem> m_listItem = new List<UIMyInfoConstellationItem>();

    public void SetData(List<ConstellationData> listData)
    {
        this.m_listData = listData;

        SetItem();
        SetData();
    }

    void SetItem()
    {
        // Surplus cells are pushed back to PoolingManager from the front of the list. Missing
        // cells are popped, parented under this row, and given identity rotation and unit scale.
        while (m_listItem.Count > m_listData.Count)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem(m_listItem[0]);
            m_listItem.RemoveAt(0);
        }

        while (m_listItem.Count < m_listData.Count)
        {
            UIMyInfoConstellationItem constellationItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIMyInfoConstellationItem>();
            constellationItem.transform.SetParent(this.transform);
            constellationItem.transform.localEulerAngles = Vector3.zero;
            constellationItem.transform.localScale = Vector3.one;

            m_listItem.Add(constellationItem);
        }
    }

    void SetData()
    {
        // Cells step 150 units right from x = -225, so four cells land at -225, -75, 75 and 225,
        // centered on the row. A shorter list keeps the same left start.
        for (int i = 0, max = m_listData.Count; i < max; ++i)
        {
            this.m_listItem[i].transform.localPosition =
                new Vector3(-225 + (150 * i), 0f, 0f);

            this.m_listItem[i].SetData(m_listData[i]);
        }
    }
}

/*
 * Keeps one pooled ApplyItem for each entry in the ingame item list and lays them out in a grid,
 * rebuilding on each change event and once on enable and on disable. Extra views are returned from
 * the front, missing ones are appended, and then positions and data are assigned by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIApplyItemList : MonoBehaviour
{
    private List<ApplyItem> m_listApplyItem = new List<ApplyItem>();

    private void OnEnable()
    {
        DataManager.Instance.ingameItem.eventChangeApplyItem.AddListener(SetApplyItem);
        SetApplyItem();
    }

    private void OnDisable()
    {
        DataManager.Instance.ingameItem.eventChangeApplyItem.RemoveListener(SetApplyItem);
        SetApplyItem();
    }

    private void SetApplyItem()
    {
        CreateApplyItem();
        SetApplyItemData();
    }

    private void CreateApplyItem()
    {
        int totalCount = DataManager.Instance.ingameItem.listTotalItemData.Count;

        while (totalCount < m_listApplyItem.Count)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem(m_listApplyItem[0]);
            m_listApplyItem.RemoveAt(0);
        }

        while (m_listApplyItem.Count < totalCount)
        {
            ApplyItem applyItem = MonoSingleton<PoolingManager>.Instance.PopItem<ApplyItem>();
            applyItem.transform.SetParent(transform);
            applyItem.transform.localEulerAngles = Vector3.zero;
            applyItem.transform.localScale = Vector3.one;

            m_listApplyItem.Add(applyItem);
        }

        for (int ii = 0, imax = m_listApplyItem.Count; ii < imax; ii++)
        {
            // Eight per row, 0.8 apart starting at x -2.8: index 0 sits at (-2.8, -0.5) and index
            // 9 at (-2.0, 0.5); every index from 8 on uses y 0.5.
            float x = -2.8f + ii % 8 * 0.8f;
            float y = ii / 8 == 0 ? -0.5f : 0.5f;

            m_listApplyItem[ii].transform.localPosition = new Vector3(x, y, 0);
        }
    }

    private void SetApplyItemData()
    {
        // Relies on CreateApplyItem having just matched the view count to this list, so each index
        // has a view.
        for (int ii = 0, imax = DataManager.Instance.ingameItem.listTotalItemData.Count; ii < imax; ii++)
            m_listApplyItem[ii].SetData(DataManager.Instance.ingameItem.listTotalItemData[ii]);
    }
}

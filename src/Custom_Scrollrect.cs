using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list driven by its controller: ReloadData asks for the row count, then for each row through
/// GetItem, and lays the rows out one after another by their sizes. Rows are kept and reused by
/// Add_Item on the next reload.
/// </summary>
public class Custom_Scrollrect : MonoBehaviour
{
    private ICustom_Scrollrect m_controller;
    private bool m_isVertical;

    // Rows shown now, and rows from an earlier reload waiting to be reused.
    private List<Custom_Scrollrect_Item> m_listItem = new List<Custom_Scrollrect_Item>();
    private List<Custom_Scrollrect_Item> m_listFreeItem = new List<Custom_Scrollrect_Item>();

    public void Set_Controller(ICustom_Scrollrect controller, bool isVertical)
    {
        m_controller = controller;
        m_isVertical = isVertical;
    }

    /// <summary>
    /// Every row is built, one cell per data index, so cellIndex equals dataIndex. Vertical rows
    /// go downwards from the top, horizontal ones to the right.
    /// </summary>
    public void ReloadData()
    {
        for (int i = 0, count = m_listItem.Count; i < count; i++)
        {
            m_listItem[i].gameObject.SetActive(false);
            m_listFreeItem.Add(m_listItem[i]);
        }
        m_listItem.Clear();

        float position = 0f;
        for (int i = 0, count = m_controller.Custom_Scrollrect_GetItemCount(this); i < count; i++)
        {
            Custom_Scrollrect_Item item = m_controller.GetItem(this, i, i);
            item.transform.localPosition = m_isVertical ? new Vector3(0f, -position, 0f) : new Vector3(position, 0f, 0f);
            position += m_controller.Custom_Scrollrect_GetItemSize(this, i);
            m_listItem.Add(item);
        }
    }

    /// <summary>
    /// Gives an active row under this list: the first freed one from an earlier reload, so the rows
    /// keep their order, else a copy of template.
    /// </summary>
    public Custom_Scrollrect_Item Add_Item(Custom_Scrollrect_Item template)
    {
        Custom_Scrollrect_Item item;
        if (m_listFreeItem.Count > 0)
        {
            item = m_listFreeItem[0];
            m_listFreeItem.RemoveAt(0);
        }
        else
        {
            // The template is the prefab's hidden row; only its copies are shown.
            template.gameObject.SetActive(false);
            item = Instantiate(template);
            item.transform.SetParent(transform);
        }
        item.gameObject.SetActive(true);
        return item;
    }
}

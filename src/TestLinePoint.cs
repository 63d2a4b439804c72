/*
 * Places a chain of marker transforms along a polyline every 0.2 units, carrying leftover length
 * from one segment into the next so spacing stays even across corners. Its context-menu action
 * gathers and renames the children as the marker array.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestLinePoint : MonoBehaviour
{
    public Transform[] m_arrayTransPoint;

    [ContextMenu("ASD")]
    void Test()
    {
        m_arrayTransPoint = new Transform[transform.childCount];
        for (int i = 0,max = transform.childCount; i < max; ++i)
        {
            transform.GetChild(i).gameObject.name = string.Format("point_{0:D3}", i + 1);
            m_arrayTransPoint[i] = transform.GetChild(i);
        }
    }

    /// <summary>
    /// listPosition needs at least two points, and the marker array needs an entry for every marker
    /// placed. Example: one segment of length 0.5 places markers at 0.2 and 0.4 and carries 0.1.
    /// </summary>
    public void SetPosition(List<Vector3> listPosition)
    {
        float dis = 0;
        int j = 1;
        float previousDis = 0f;
        m_arrayTransPoint[0].position = listPosition[0];
        for(int i = 0, max = listPosition.Count-1; i < max; ++i)
        {
            previousDis = dis;
            Vector2 start = listPosition[i];
            Vector2 end = listPosition[i + 1];
            Vector2 direction = (end - start).normalized;

            dis += Vector2.Distance(end, start);

            int n = 1;
            while (dis >= 0.2f)
            {
                dis -= 0.2f;
                // Step n sits at n times 0.2 along the part, pulled back by the carried distance.
                m_arrayTransPoint[j].position = start + direction * n / 5f - direction * previousDis ;
                n++;
                j++;
            }

            // On the last segment, a remainder of 0.15 or more (rounding to 0.2) adds one more
            // marker, at most 0.05 past the end.
            if(i == listPosition.Count-2 && Mathf.Round(dis*10) >= 2)
            {
                dis -= 0.2f;
                m_arrayTransPoint[j].position = start + direction * n / 5f - direction * previousDis;
                n++;
                j++;
            }
        }
    }
}

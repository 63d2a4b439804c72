/*
 * Draws a dotted aiming line from this object's position along m_direction, bending it off "block"
 * and "wall" colliders. Every frame Update rebuilds m_listPoint as a polyline: the start point,
 * each raycast hit, and the final end point, found by ShowRaycast recursing once per bounce.
 * ShowRaycast then calls SetPosition, which spreads the pooled dot transforms along that polyline
 * at a fixed spacing. The total ray length is fixed by the number of dots, so a longer array gives
 * a longer line.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallDirectionLine : MonoBehaviour {
    public Transform[] m_arrayTransPoint;
    public Transform m_transRoot;

    /// <summary>
    /// Spacing between dots in world units; also sets the ray length in Update.
    /// </summary>
    private readonly float gap = 0.16f;
    private Vector2 m_direction = new Vector2(0f, 1f);
    private List<Vector2> m_listPoint = new List<Vector2>();

    private void Update() {
        m_listPoint.Clear();
        // The origin is always the first polyline point; SetPosition puts dot 0 on it.
        m_listPoint.Add(transform.position);

        ShowRaycast(transform.position, m_direction.normalized, (m_arrayTransPoint.Length - 1) * gap);
    }

    public void SetDirectionPosition(Vector2 direction) {
        m_direction = direction;
    }

    /// <summary>
    /// Each call adds one point to m_listPoint: a hit point if it recurses, or the end of the ray
    /// if it stops.
    /// </summary>
    private void ShowRaycast(Vector2 origin, Vector2 direction, float distance) {
        RaycastHit2D hit = Physics2D.Raycast(origin, direction.normalized, distance, LayerMask.GetMask("block", "wall"));

        if (hit.transform != null) {
            // Reflects only across the axes the hit normal has a component on, so a diagonal
            // normal flips both x and y.
            Vector2 newDirection = direction;
            newDirection.x *= (hit.normal.x != 0f) ? -1f : 1f;
            newDirection.y *= (hit.normal.y != 0f) ? -1f : 1f;

            float hitDist = hit.distance;
            m_listPoint.Add(hit.point);
            // The extra 0.1 pays for the 0.1 step GetStartPosi takes past the hit point. If 0.1 or
            // less of the distance is left, the line ends at the hit.
            if ((distance - hitDist - 0.1f) > 0f) {
                ShowRaycast(GetStartPosi(hit.point, newDirection.normalized), newDirection.normalized, distance - hitDist - 0.1f);
            } else {
                SetPosition();
            }
        } else {
            m_listPoint.Add(origin + direction * distance);
            SetPosition();
        }
    }

    /// <summary>
    /// Moves the start a tenth of a unit along the new direction so the next ray does not hit the
    /// same collider at distance zero.
    /// </summary>
    private Vector2 GetStartPosi(Vector2 startPosi, Vector2 direction) {
        startPosi.x += direction.x / 10f;
        startPosi.y += direction.y / 10f;

        return startPosi;
    }

    /// <summary>
    /// The remainder rem carries over between segments so spacing stays even across bends. Example:
    /// a first segment 0.4 long places dots at 0.16 and 0.32 and leaves 0.08. The next segment's
    /// first dot then sits 0.16 - 0.08 = 0.08 past the bend.
    /// </summary>
    public void SetPosition() {
        float rem = 0f;
        int dotCount = 1;
        float previousRem = 0f;
        m_arrayTransPoint[0].position = m_listPoint[0];
        for (int i = 1, count = m_arrayTransPoint.Length; i < count; i++) {
            m_arrayTransPoint[i].gameObject.SetActive(false);
        }
        for (int i = 0, count = m_listPoint.Count - 1; i < count; i++) {
            previousRem = rem;

            Vector2 start = m_listPoint[i];
            Vector2 end = m_listPoint[i + 1];

            Vector2 direction = (end - start).normalized;
            rem += Vector2.Distance(end, start);

            int j = 1;
            while (rem >= gap) {
                rem -= gap;

                Vector3 v = start + direction * j * gap - direction * previousRem;
                v.z = 1f;
                m_arrayTransPoint[dotCount].position = v;
                m_arrayTransPoint[dotCount].gameObject.SetActive(true);

                ++j;
                ++dotCount;
            }

            // On the last segment, a leftover whose tenfold value rounds to 2 or more (around
            // 0.15, still under gap) gets one more dot at the tip.
            if (i == m_listPoint.Count - 2 && Mathf.Round(rem * 10f) >= 2f) {
                rem -= gap;
                Vector3 v = start + direction * j * gap - direction * previousRem;
                v.z = 1f;
                m_arrayTransPoint[dotCount].position = v;
                m_arrayTransPoint[dotCount].gameObject.SetActive(true);

                ++j;
                ++dotCount;
            }
        }
    }
}

/*
 * Draws a predicted bounce path each frame. A ray from startPosi is cast against the block and
 * wall layers, reflected at each hit, and recast with the remaining length until it misses. The
 * collected points feed the LineRenderer and TestLinePoint. Mouse drag re-aims direction from
 * startPosi toward the pointer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestRayCast : MonoBehaviour
{
    public LineRenderer lineRenederer;
    public TestLinePoint testLinePoint;
    float distance = 10f;
    Vector2 direction = new Vector2(.5f, .5f);
    Vector2 startPosi = new Vector2(0, -5);
    List<Vector3> posi = new List<Vector3>();
    // Update is called once per frame
    void Update()
    {
        posi.Clear();
        posi.Add(startPosi);
        ShowRaycast(startPosi, direction.normalized, distance);
    }

    private void OnMouseDrag()
    {
        Vector2 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector3)startPosi;
        direction = temp.normalized;
    }

    void ShowRaycast(Vector2 origin, Vector2 direction, float distance)
    {
        RaycastHit2D hit = Physics2D.Raycast(origin, direction.normalized, distance, LayerMask.GetMask(new string[] { "block", "wall" }));
        if (hit.transform != null)
        {
            Vector2 newDirection = direction;

            // Flips each axis whose hit-normal component is non-zero, so a slanted normal flips
            // both axes.
            newDirection.x *= hit.normal.x != 0 ? -1 : 1;
            newDirection.y *= hit.normal.y != 0 ? -1 : 1;

            float dis = hit.distance;
            posi.Add(hit.point);
            // Each bounce takes the hit distance plus 0.1 from the remaining length: with 10 left
            // and a hit at 4, the next ray gets 5.9.
            ShowRaycast(GetStartPosi(hit.point, newDirection.normalized), newDirection.normalized, distance - dis - .1f);
            Debug.DrawRay(origin, direction * dis, Color.red);
        }
        else
        {
            // Only the final ray, which misses, writes the path, so the line is updated once per
            // frame with every point.
            Debug.DrawRay(origin, direction * distance, Color.red);
            posi.Add(origin + direction * distance);
            testLinePoint.SetPosition(posi);
            lineRenederer.positionCount = posi.Count;
            for(int i = 0; i < posi.Count; i ++)
            {
                lineRenederer.SetPosition(i, posi[i]);
            }
        }
    }

    Vector2 GetStartPosi(Vector2 startPosi, Vector2 direction)
    {
        // Starts the next ray a tenth of a unit along the new direction from the hit point.
        startPosi.x += direction.x / 10;
        startPosi.y += direction.y / 10;
        return startPosi;
    }

    void OnDrawGizmos()
    {

    }
}

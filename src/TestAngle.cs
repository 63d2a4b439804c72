/*
 * Inspector-driven check of angle math. Setting getPosition logs the direction from `from` to `to`
 * in degrees, then the point at `distance` along that direction, worked out through radians with
 * cos and sin. GetPosition places m_trans on the unit circle at `angle`.
 */
using UnityEngine;

public class TestAngle : MonoBehaviour
{
    public Transform m_trans;
    public float angle;
    public Vector2 from;
    public Vector2 to;
    public float distance;
    public bool getPosition;
    // Update is called once per frame
    void Update()
    {
        if(getPosition)
        {
            getPosition = false;
            Debug.Log(GetAngle(from.x, from.y, to.x, to.y));
            // Example: from (0,0), to (1,1) and distance 2 log about 1.414 / 1.414.
            Debug.Log(distance * Mathf.Cos(GetRadianFromAngle(GetAngle(from.x, from.y, to.x, to.y))) + " / " + distance * Mathf.Sin(GetRadianFromAngle(GetAngle(from.x, from.y, to.x, to.y))));
        }
    }

    /// <summary>
    /// Atan2 gives a signed angle in (-180, 180]: from (0,0) to (0,1) yields 90, and to (-1,0)
    /// yields 180.
    /// </summary>
    private float GetAngle(float startX, float startY, float endX, float endY)
    {
        float dx = endX - startX;
        float dy = endY - startY;
        return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
    }

    private void GetPosition()
    {
        float radian = GetRadianFromAngle(angle);
        Debug.Log(string.Format("({0}, {1})", GetPosiX(radian), GetPosiY(radian)));
        Debug.Log(GetPosiX(radian) /GetPosiY(radian));
        m_trans.position = new Vector3(GetPosiX(radian), GetPosiY(radian), 0);
    }

    private float GetPosiX(float radian)
    {
        return Mathf.Cos(radian);
    }

    private float GetPosiY(float radian)
    {
        return Mathf.Sin(radian);
    }

    /// <summary>
    /// Degrees to radians: 180 gives PI, 90 gives PI/2.
    /// </summary>
    private float GetRadianFromAngle(float angle)
    {
        return Mathf.PI / 180f * angle;
    }
}

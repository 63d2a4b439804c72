/*
 * Ball at constant speed 5 that resolves two simultaneous hits together and keeps its path off the
 * axes. OnCollisionEnter2D only queues contacts and raises a flag. The next FixedUpdate derives
 * one bounce direction from the queue, applies the same axis nudging as a single bounce, and sets
 * the velocity. Every 5 seconds Update reapplies the slope of `dir` with the signs of the current
 * velocity. m_vecPrevDir holds the last direction that was set and is mirrored for bounces off two
 * neighbouring bricks.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestBall2 : MonoBehaviour
{
    public Rigidbody2D rigi2d;
    Transform m_trans;
    public Vector2 dir;
    Vector2 m_vecPrevDir;
    bool isCollision;
    /// <summary>
    /// Seconds until the next slope reset; it starts at 0, so the first Update resets at once.
    /// </summary>
    float changeTime;

    /// <summary>
    /// Contacts gathered since the last FixedUpdate; cleared whenever a direction is computed.
    /// </summary>
    List<Collision2D> m_listCollision = new List<Collision2D>();

    private void OnEnable()
    {

        // Set in OnEnable, so the launch velocity is reapplied each time the object is re-enabled.
        rigi2d.velocity = dir.normalized * 5f;
        m_vecPrevDir = rigi2d.velocity;
    }

    void Update()
    {
        changeTime -= Time.deltaTime;
        if (changeTime < 0)
        {
            changeTime += 5;
            // Keeps the current travel direction on each axis but restores the slope of `dir`:
            // with dir (1, 2) and velocity (-3, -4) the ball gets (-1, -2) normalised times 5.
            dir.x = rigi2d.velocity.x < 0 ? Mathf.Abs(dir.x) * -1 : Mathf.Abs(dir.x);
            dir.y = rigi2d.velocity.y < 0 ? Mathf.Abs(dir.y) * -1 : Mathf.Abs(dir.y);
            rigi2d.velocity = dir.normalized * 5f;
            m_vecPrevDir = rigi2d.velocity;
        }
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        // Contacts are only queued here, so two bricks reported in the same physics step can be
        // resolved together.
        isCollision = true;
        m_listCollision.Add(o);
    }

    void FixedUpdate()
    {
        if(isCollision)
        {
            // Cleared first, so only contacts that arrive after this step raise it again.
            isCollision = false;
            Vector2 currentDirection = GetMultiCollisionDirection();

            currentDirection = GetBallDirection(currentDirection);

            // GetBallDirection already returns a unit vector, so this gives speed 5.
            rigi2d.velocity = currentDirection * 5f;
            m_vecPrevDir = currentDirection;
        }
    }

    private Vector2 GetMultiCollisionDirection()
    {
        Vector2 dir = rigi2d.velocity;
        // Only a pair of contacts gets special handling; one contact, or three or more, keep the
        // current velocity. The list is cleared either way.
        if(m_listCollision.Count == 2)
        {
            // Equal x means the two bricks share a column.
            if(m_listCollision[0].transform.localPosition.x == m_listCollision[1].transform.localPosition.x)
            {
                dir = GetMultiCollisionDirectionSameHorizontal();
            }
            else if (m_listCollision[0].transform.localPosition.y == m_listCollision[1].transform.localPosition.y)
            {
                // Two bricks in one row no more than 0.90000004 apart act as one flat surface, so
                // only y of the previous direction is mirrored.
                if (Mathf.Abs(m_listCollision[0].transform.localPosition.x - m_listCollision[1].transform.localPosition.x) <= 0.90000004f)
                {
                    dir = new Vector2(m_vecPrevDir.x, m_vecPrevDir.y * -1).normalized;
                }
            }

            // Logs when the chosen direction reverses either axis of the velocity that physics
            // already set.
            if(dir.x * rigi2d.velocity.x < 0 || dir.y * rigi2d.velocity.y < 0)
            {
                Debug.Log(rigi2d.velocity + " / " + dir);
            }
        }

        m_listCollision.Clear();

        return dir;
    }

    /// <summary>
    /// Mirrors the previous direction in x when the y distance between the two bricks is at most
    /// their two gaps plus 0.1; if either gap is -1 the velocity stays as it is. Example: gaps 0.2
    /// and 0.6 allow a y distance of up to 0.9.
    /// </summary>
    private Vector2 GetMultiCollisionDirectionSameHorizontal()
    {
        Vector2 result = rigi2d.velocity;
        Collision2D collision1 = m_listCollision[0];
        Collision2D collision2 = m_listCollision[1];

        float height1 = GetBrickGap(collision1, (collision1.transform.position.y > collision2.transform.position.y));
        float height2 = GetBrickGap(collision2, collision2.transform.position.y > collision1.transform.position.y);

        if(height1 == -1f || height2 == -1f)
        {
            result = rigi2d.velocity;
        }
        else if (Mathf.Abs(collision1.transform.localPosition.y - collision2.transform.localPosition.y) <= height1 + height2 + 0.1f)
        {
            result = new Vector2(m_vecPrevDir.x * -1, m_vecPrevDir.y).normalized;
        }

        return result;
    }

    /// <summary>
    /// A box or polygon whose height equals BaseData.blockSizeY gives 0.2; other heights give 0.6
    /// when isUp and 0.2 otherwise. Six-point polygons and any other collider type give -1, and the
    /// caller then keeps the current velocity.
    /// </summary>
    private float GetBrickGap(Collision2D collision2D, bool isUp)
    {
        if(collision2D.collider is BoxCollider2D)
        {
            BoxCollider2D boxCollider2D = (BoxCollider2D)collision2D.collider;
            return boxCollider2D.size.y == BaseData.blockSizeY ? 0.2f : isUp ? 0.6f : 0.2f;
        }
        else if(collision2D.collider is PolygonCollider2D)
        {
            PolygonCollider2D polygon = (PolygonCollider2D)collision2D.collider;
            if(polygon.points.Length == 6)
            {
                return -1;
            }
            else
            {
                float height = GetPolygonHeight(polygon);
                return height == BaseData.blockSizeY ? 0.2f : isUp ? 0.6f : 0.2f;
            }
        }
        return -1f;
    }

    /// <summary>
    /// Height is the largest y distance from the first point to any point: points at y 0, 0.5 and
    /// -0.3 give 0.5.
    /// </summary>
    private float GetPolygonHeight(PolygonCollider2D polygonCollider2D)
    {
        Vector2 origin = polygonCollider2D.points[0];
        float result = 0f;
        foreach (Vector2 point in polygonCollider2D.points)
        {
            result = Mathf.Max(result, Mathf.Abs(origin.y - point.y));
        }
        return result;
    }

    /// <summary>
    /// Same flattening guard as a single bounce. The smaller axis is scaled by 1.1 or 1.5, or set
    /// to a tenth of the larger axis when it is zero or under 1/100 of it; then the result is
    /// normalised.
    /// </summary>
    private Vector2 GetBallDirection(Vector2 currentDirection)
    {
        if (Mathf.Abs(currentDirection.x) > Mathf.Abs(currentDirection.y))
        {
            if (currentDirection.y == 0)
            {
                // With no sign to keep, y points toward y = 0 from the ball's position.
                currentDirection.y = Mathf.Abs(currentDirection.x / 10f) * (transform.position.y > 0 ? -1 : 1);
            }
            else if (Mathf.Abs(currentDirection.x / currentDirection.y) > 100f)
            {
                currentDirection.y = Mathf.Abs(currentDirection.x / 10f) * (currentDirection.y > 0 ? 1 : -1);
            }
            else if (Mathf.Abs(currentDirection.x / currentDirection.y) > 10f)
            {
                currentDirection.y = currentDirection.y * 1.5f;
            }
            else
            {
                currentDirection.y = currentDirection.y * 1.1f;
            }
        }
        else
        {
            if (currentDirection.x == 0)
            {
                currentDirection.x = Mathf.Abs(currentDirection.y / 10f) * (transform.position.x > 0 ? -1 : 1);
            }
            else if (Mathf.Abs(currentDirection.y / currentDirection.x) > 100f)
            {
                currentDirection.x = Mathf.Abs(currentDirection.y / 10f) * (currentDirection.x > 0 ? 1 : -1);
            }
            else if (Mathf.Abs(currentDirection.y / currentDirection.x) > 10f)
            {
                currentDirection.x = currentDirection.x * 1.5f;
            }
            else
            {
                currentDirection.x = currentDirection.x * 1.1f;
            }
        }
        return currentDirection.normalized;
    }
}

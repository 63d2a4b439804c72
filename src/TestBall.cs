/*
 * Keeps a 2D ball moving at a constant speed of 5 and keeps it off purely horizontal or vertical
 * paths. After each collision the physics velocity is read back and its smaller axis is pushed
 * away from zero. The result is then renormalised and rescaled to 5.
 */
using UnityEngine;

public class TestBall : MonoBehaviour
{
    public Rigidbody2D rigi2d;

    // Use this for initialization
    void Start()
    {
        rigi2d.velocity = new Vector2(1, 1).normalized * 5f;
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        Vector2 currentDirection = GetBallDirection(rigi2d.velocity);
        rigi2d.velocity = currentDirection.normalized * 5f;
    }

    /// <summary>
    /// The smaller component is enlarged by more the flatter the path is. Beyond 10:1 it is
    /// multiplied by 1.5, and otherwise by 1.1. Beyond 100:1, or at exactly zero, it becomes a
    /// tenth of the larger component. Example: (5, 0.04) has ratio 125, so y becomes 0.5 before
    /// normalising.
    /// </summary>
    private Vector2 GetBallDirection(Vector2 currentDirection)
    {
        if(Mathf.Abs(currentDirection.x) > Mathf.Abs( currentDirection.y))
        {
            if(currentDirection.y == 0)
            {
                // A zero component has no sign to keep, so the ball is turned toward y = 0: above
                // it the ball goes down, otherwise up.
                currentDirection.y = Mathf.Abs(currentDirection.x/10f) * (transform.position.y > 0? -1 : 1);
            }
            else if (Mathf.Abs(currentDirection.x/ currentDirection.y) > 100f)
            {
                currentDirection.y = Mathf.Abs(currentDirection.x / 10f) * (currentDirection.y > 0 ? 1 : -1);
            }else if (Mathf.Abs(currentDirection.x / currentDirection.y) > 10f)
            {
                currentDirection.y = currentDirection.y*1.5f;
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
                currentDirection.x = Mathf.Abs(currentDirection.y/ 10f) * (currentDirection.x > 0 ? 1 : -1);
            }
            else if (Mathf.Abs(currentDirection.y / currentDirection.x) > 10f)
            {
                currentDirection.x = currentDirection.x * 1.5f;
            }
            else
            {
                currentDirection.x = currentDirection.x *1.1f;
            }
        }
        return currentDirection.normalized;
    }
}

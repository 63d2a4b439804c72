using UnityEngine;

/// <summary>
/// Moves the ball up and down between y = 5 and y = -5 at 5 units per second, scaled by frame time.
/// </summary>
public class TestMoveBallDeltaTime : MonoBehaviour
{
    private Vector3 dir;

    // Use this for initialization
    void Start()
    {
        dir = Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += dir * Time.deltaTime * 5f;
        // The direction flips only after the bound is passed, so the ball overshoots by up to one
        // frame's step.
        if (transform.position.y > 5)
        {
            dir = Vector3.down;
        }

        if (transform.position.y < -5)
        {
            dir = Vector3.up;
        }
    }
}

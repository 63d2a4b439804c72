using UnityEngine;

/// <summary>
/// Launches the ball straight up at a constant 5 units per second.
/// </summary>
public class TestMoveBallRigid2D : MonoBehaviour
{
    public Rigidbody2D rigi2d;

    // Use this for initialization
    void Start()
    {
        // Setting velocity directly ignores the body's mass.
        rigi2d.velocity = Vector2.up * 5f;
    }
}

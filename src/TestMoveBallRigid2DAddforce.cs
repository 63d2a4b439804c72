/*
 * Launches the body once with a force of 50 along its own local up axis.
 */
using UnityEngine;

public class TestMoveBallRigid2DAddforce : MonoBehaviour
{
    public Rigidbody2D rigi2d;

    // Use this for initialization
    void Start()
    {
        rigi2d.AddRelativeForce(Vector2.up *50f);
    }
}

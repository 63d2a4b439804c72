/*
 * Moves a body between y = 5 and y = -5 at speed 5 with MovePosition each physics step. It tracks
 * the target in its own field and does not read the transform back.
 */
using UnityEngine;

public class TestMoveBallRigid2DFixedUpdate : MonoBehaviour
{
    public Rigidbody2D rigi2d;
    private Vector3 dir;
    private Vector3 position;
    
    // Use this for initialization
    void Start()
    {
        dir = Vector3.up;
        position = transform.position;
    }

    void FixedUpdate()
    {
        position += dir * Time.fixedDeltaTime * 5f;
        rigi2d.MovePosition(position);
        if (position.y > 5)
        {
            dir = Vector3.down;
        }

        if (position.y < -5)
        {
            dir = Vector3.up;
        }
    }
}

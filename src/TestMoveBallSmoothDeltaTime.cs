using UnityEngine;

/// <summary>
/// Same bounce as the delta-time test, but stepped with smoothed frame time to even out frame
/// spikes.
/// </summary>
public class TestMoveBallSmoothDeltaTime : MonoBehaviour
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
        // At 5 units per second, one 0.02 second frame moves 0.1 units.
        transform.position += dir * Time.smoothDeltaTime * 5f;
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

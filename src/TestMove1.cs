using UnityEngine;

/// <summary>
/// Matches the smoothed delta-time bounce test exactly.
/// </summary>
public class TestMove1 : MonoBehaviour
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

using UnityEngine;

/// <summary>
/// Holds an animator reference; nothing happens on click.
/// </summary>
public class TestAnimator : MonoBehaviour
{
    public Animator m_anim;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
        }
    }
}

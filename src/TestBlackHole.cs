/*
 * Wires both holes to one callback that moves the ball to the other hole: index 1 goes to hall2,
 * index 2 to hall1, and any other index does nothing.
 */
using UnityEngine;

public class TestBlackHole : MonoBehaviour
{
    public TestBlackHall hall1;
    public TestBlackHall hall2;

    public TestBall ball;

    // Use this for initialization
    void Start()
    {
        hall1.SetAction(CallBack);
        hall2.SetAction(CallBack);
    }

    void CallBack(int index)
    {
        if (index == 1)
        {
            ball.transform.position = hall2.transform.position;
        }
        else if (index == 2)
        {
            ball.transform.position = hall1.transform.position;
        }
    }
}

/*
 * Pairs a ball with a direction vector.
 */
using UnityEngine;

public class MagnetBallData
{
    public GameBallItem ballItem;
    public Vector2 direction;


    public MagnetBallData(GameBallItem ballItem, Vector2 direction)
    {
        this.ballItem = ballItem;
        this.direction = direction;
    }
}

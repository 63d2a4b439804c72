/*
 * Plain data record for one block: grid cell, type, hit points and movement.
 */
using UnityEngine;

public class TestBLock
{
    public int x;
    public int y;
    public int blocktype;
    public int hp;
    public int movetype;
    public int moveDistance;
}

/*
 * Records an applied item's type, duration and elapsed time; the copy constructor copies all
 * three, while the two-argument constructor leaves passTime at zero.
 */
using UnityEngine;
using UnityEngine.Events;

public class ApplyItemData
{
    public ITEM_TYPE type;      // 아이템 타입
    public float time;          // 아이템 지속시간
    public float passTime;      // 지난시간


    public ApplyItemData()
    {

    }

    public ApplyItemData(ITEM_TYPE type, float time)
    {
        this.type = type;
        this.time = time;
    }

    public ApplyItemData(ApplyItemData copyData)
    {
        type = copyData.type;
        time = copyData.time;
        passTime = copyData.passTime;
    }
}

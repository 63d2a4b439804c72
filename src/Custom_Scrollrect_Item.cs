using UnityEngine;

/// <summary>
/// Base of the rows that a Custom_Scrollrect lays out; rows override OnEnable and OnDisable and
/// call these.
/// </summary>
public class Custom_Scrollrect_Item : MonoBehaviour
{
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }
}

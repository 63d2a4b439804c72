/*
 * Untags each object it collides with, then notifies its owner through the callback set by
 * SetAction, if one is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class LightningCheckCollision : MonoBehaviour
{
    private UnityAction m_actionCollision;

    public void SetAction(UnityAction actionCollision)
    {
        m_actionCollision = actionCollision;
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        o.gameObject.tag = "Untagged";

        if (m_actionCollision != null)
        {
            m_actionCollision();
        }
    }
}

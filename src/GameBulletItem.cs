/*
 * Launches a bullet straight up at BaseData.bulletSpeed. On any collision or trigger contact,
 * whatever it touched, it passes itself to the single callback registered through SetAction.
 * Without a callback, contacts do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameBulletItem : MonoBehaviour
{
    public Rigidbody2D rigi2D;

    private UnityAction<GameBulletItem> m_actionCollision;

    public void SetAction(UnityAction<GameBulletItem> actionCollision)
    {
        m_actionCollision = actionCollision;
    }

    public void ShowBullet()
    {
        rigi2D.velocity = new Vector2(0, 1f).normalized * BaseData.bulletSpeed;
    }


    #region << 충돌 체크 >>
    private void OnCollisionEnter2D(Collision2D o)
    {
        if (m_actionCollision != null)
        {
            m_actionCollision.Invoke(this);
        }
    }      

    private void OnTriggerEnter2D(Collider2D o)
    {
        if (m_actionCollision != null)
        {
            m_actionCollision.Invoke(this);
        }
    }
    #endregion
}

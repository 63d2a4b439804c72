/*
 * Forwards mouse input on this object's collider to callbacks set by other code: a press fires a
 * parameterless action, while a drag or release passes the pointer position converted to world
 * space by the main camera.
 */
using UnityEngine;
using UnityEngine.Events;

public class TouchManager : MonoBehaviour
{
    private UnityAction<Vector3> m_actionDrag;
    /// <summary>
    /// Each setter replaces the previous callback, and passing null stops that event from calling
    /// anything.
    /// </summary>
    public void SetDragAction(UnityAction<Vector3> actionDrag) { m_actionDrag = actionDrag; }
    void OnMouseDrag()
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if(m_actionDrag != null ) { m_actionDrag.Invoke(worldPos); }
    }

    private UnityAction<Vector3> m_actionUp;
    public void SetUpAction(UnityAction<Vector3> actionUp) { m_actionUp = actionUp; }
    void OnMouseUp()
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (m_actionUp != null) { m_actionUp.Invoke(worldPos); }
    }

    private UnityAction m_actionDown;
    public void SetDownAction(UnityAction actionDown) { m_actionDown = actionDown; }
    void OnMouseDown()
    {
        if( m_actionDown != null) { m_actionDown.Invoke(); }
    }
}

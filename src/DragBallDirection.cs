/*
 * Aims and fires the ball from touch input. Init hooks drag and release into TouchManager, and
 * ShowBallDirection stores the ball, shows its guide line and enables this object. Dragging
 * re-aims the line. Release fires through GameManager.ShotBall, sets the state to PLAY and
 * disables this object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 시작될 드래그 방향
/// </summary>
public class DragBallDirection : MonoBehaviour {
    public TouchManager m_touchManager;
    private GameBallItem m_ballItem;

    public void Init() {
        m_touchManager.SetUpAction(OnTouchUp);
        m_touchManager.SetDragAction(OnDrag);
    }

    public void ShowBallDirection(GameBallItem ballItem) {
        m_ballItem = ballItem;
        m_ballItem.ShowDirectionLine();

        gameObject.SetActive(true);
    }

    private void OnDrag(Vector3 touchPosi) {
        ChangeRotate(touchPosi);
    }

    private void OnTouchUp(Vector3 touchPosi) {
        if (m_ballItem == null) {
            return;
        }

        ChangeRotate(touchPosi);

        // The aim comes from Input.mousePosition in world space, relative to the ball, not from
        // touchPosi.
        Vector3 mousePosi = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 shotPosition = mousePosi - m_ballItem.transform.position;

        MonoSingleton<GameManager>.Instance.ShotBall(GetShotPosition(shotPosition));

        CommonData.SetChangeGameState(GAME_STATE.PLAY);
        gameObject.SetActive(false);
    }

    private void ChangeRotate(Vector3 targetPosi) {
        if (m_ballItem == null) {
            return;
        }

        Vector3 mousePosi = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 shotPosition = GetShotPosition(mousePosi - m_ballItem.transform.position);
        m_ballItem.SetDirectionLineAngle(shotPosition);
    }

    /// <summary>
    /// Keeps the aim between 20 and 160 degrees. Angles from -90 up to 20 snap to the 20 degree
    /// unit vector, and those above 160 or below -90 snap to 160. For example, (1,0) gives about
    /// (0.94, 0.34), and (-1,-1), at -135, gives about (-0.94, 0.34). In-range input is returned
    /// unnormalized.
    /// </summary>
    private Vector2 GetShotPosition(Vector2 shotPosition) {
        float angle = Mathf.Abs(GetAngle(0, 0, shotPosition.x, shotPosition.y));
        angle *= (shotPosition.y < 0) ? -1 : 1;

        if (angle < 20 && angle >= -90) {
            return new Vector2(Mathf.Cos(GetRadianFromAngle(20)), Mathf.Sin(GetRadianFromAngle(20)));
        } else if (angle > 160 || angle < -90) {
            return new Vector2(Mathf.Cos(GetRadianFromAngle(160)), Mathf.Sin(GetRadianFromAngle(160)));
        }

        return shotPosition;
    }

    private float GetAngle(float startX, float startY, float endX, float endY) {
        float dx = endX - startX;
        float dy = endY - startY;
        return Mathf.Atan2(dy, dx) * 180 / Mathf.PI;
    }

    private float GetRadianFromAngle(float angle) {
        return Mathf.PI / 180 * angle;
    }
}

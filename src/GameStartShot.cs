/*
 * Links a touch manager to the game manager for the serve. StartShot calls MagnetBall on the first
 * ball with an upward direction and shows the touch layer. Drags are forwarded for aiming, and a
 * touch-up the manager accepts hides the layer again. Init must run first to register both
 * callbacks.
 */
using UnityEngine;

public class GameStartShot : MonoBehaviour
{
    public TouchManager m_touchManager;

    public void Init()
    {
        m_touchManager.SetUpAction(OnTouchUp);
        m_touchManager.SetDragAction(OnDrag);
    }

    public void StartShot()
    {
        // Reads listBallData[0], so at least one ball must exist before a serve.
        MonoSingleton<BrickGameManager>.Instance.GetGameManager().MagnetBall(Singleton<DataManager>.Instance.ingame.listBallData[0].ballItem, new Vector2(0f, 1f), true);
        m_touchManager.gameObject.SetActive(true);
    }

    #region << Touch System >>
    private void OnDrag(Vector3 touchPosi)
    {
        MonoSingleton<BrickGameManager>.Instance.GetGameManager().StartBallOnDrag(touchPosi);
    }

    private void OnTouchUp(Vector3 touchPosi)
    {
        // A rejected release keeps the touch layer active for another try.
        if (MonoSingleton<BrickGameManager>.Instance.GetGameManager().StartBallTouchUp(touchPosi))
        {
            m_touchManager.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clamps a direction to the shot angle limits. Example: (1,-1) gives -45°, which is at or
    /// above -90 and below a positive minimum, so it snaps to the minimum-angle vector. (-1,-1)
    /// gives -135°, which is below -90, so it snaps to the maximum. Directions in range return
    /// unchanged.
    /// </summary>
    private Vector2 GetShotPosition(Vector2 shotPosition)
    {
        float angle = Mathf.Abs(GetAngle(0, 0, shotPosition.x, shotPosition.y));
        angle *= shotPosition.y < 0 ? -1 : 1;

        if (angle < BaseData.minBallShotAngle && angle >= -90)
        {
            return new Vector2(Mathf.Cos(GetRadianFromAngle(BaseData.minBallShotAngle)), Mathf.Sin(GetRadianFromAngle(BaseData.minBallShotAngle)));
        }
        else if (angle > BaseData.maxBallShotAngle || angle < -90)
        {
            return new Vector2(Mathf.Cos(GetRadianFromAngle(BaseData.maxBallShotAngle)), Mathf.Sin(GetRadianFromAngle(BaseData.maxBallShotAngle)));
        }
        return shotPosition;
    }

    private float GetAngle(float startX, float startY, float endX, float endY)
    {
        float dx = endX - startX;
        float dy = endY - startY;

        return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
    }

    private float GetRadianFromAngle(float angle)
    {
        return Mathf.Deg2Rad * angle;
    }
    #endregion
}

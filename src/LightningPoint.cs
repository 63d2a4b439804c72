/*
 * Places a lightning strike at a target, turns it to point from the ball toward the target, and
 * enables a collision checker that its callback switches off again on its first hit. EndAnimation
 * returns the point to the pool.
 */
using UnityEngine;

public class LightningPoint : MonoBehaviour
{
    public LightningCheckCollision m_checkCollision;

    private void Awake()
    {
        m_checkCollision.SetAction(CallbackCollision);
    }

    public void SetLightning(Transform transBall, Vector2 target)
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.SHOT_LIGHTNING);
        transform.position = target;
        SetAngle(transBall.position, target);
        m_checkCollision.gameObject.SetActive(true);
    }

    private void SetAngle(Vector2 ball, Vector3 block)
    {
        float angle = GetAngle(ball.x, ball.y, block.x, block.y);

        // Atan2 gives 0 degrees along +x, and subtracting 90 aims the object's up axis at the
        // target; a target straight above the ball gives 90 - 90 = 0.
        transform.localEulerAngles = new Vector3(0, 0, angle - 90);
    }

    private void EndAnimation()
    {
        MonoSingleton<PoolingManager>.Instance.PushItem<LightningPoint>(this);
    }

    private void CallbackCollision()
    {
        m_checkCollision.gameObject.SetActive(false);
    }

    private float GetAngle(float startX, float startY, float endX, float endY)
    {
        float dirX = endX - startX;
        float dirY = endY - startY;

        return Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg;
    }

    private float GetRadianFromAngle(float angle)
    {
        return angle * Mathf.Deg2Rad;
    }
}

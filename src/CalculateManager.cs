using UnityEngine;

/// <summary>
/// Angles are in degrees, measured from the +x axis counter-clockwise, so straight up is 90.
/// </summary>
public static class CalculateManager
{
    public static float GetAngleFromDirection(Vector2 direction)
    {
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    // Gives a unit vector.
    public static Vector2 GetDirectionFromAngle(float angle)
    {
        return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }
}

using UnityEngine;

public static class EasingCurve
{
    /// <summary>
    /// Exponential ease-in from start (t 0) to end (t 1): slow at first, fastest at the end.
    /// </summary>
    public static Vector3 EaseInExpo(Vector3 start, Vector3 end, float t)
    {
        return (end - start) * Mathf.Pow(2f, 10f * (t - 1f)) + start;
    }
}

/*
 * Forwards each LogEvent overload, with one parameter of string, double, int or long, straight to
 * Firebase Analytics under the given event and parameter names.
 */
using UnityEngine;
using UnityEngine.Analytics;

using Firebase;
using Firebase.Analytics;

public class FirebaseAnalyticsManager
{
    public FirebaseAnalyticsManager()
    {

    }

    public void Init()
    {

    }

    public void OnApplicationPause(bool isPause)
    {

    }

    /// <summary>
    /// This class keeps no state; each call is one static FirebaseAnalytics.LogEvent.
    /// </summary>
    public void LogEvent(string name, string paramName, string value)
    {
        FirebaseAnalytics.LogEvent(name, paramName, value);
    }

    public void LogEvent(string name, string paramName, double value)
    {
        FirebaseAnalytics.LogEvent(name, paramName, value);
    }

    public void LogEvent(string name, string paramName, int value)
    {
        FirebaseAnalytics.LogEvent(name, paramName, value);
    }

    public void LogEvent(string name, string paramName, long value)
    {
        FirebaseAnalytics.LogEvent(name, paramName, value);
    }
}

/*
 * Sends custom Unity Analytics events, each carrying exactly one parameter: every LogEvent
 * overload wraps its name and value in a new one-entry dictionary for AnalyticsEvent.Custom.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

using Firebase;
using Firebase.Analytics;

public class UnityAnalyticsManager
{
    public UnityAnalyticsManager()
    {

    }

    public void Init()
    {

    }

    public void OnApplicationPause(bool isPause)
    {

    }

    public void LogEvent(string name, string paramName, string value)
    {
        // The value is boxed as object, so all four overloads build the same dictionary type.
        AnalyticsEvent.Custom(name, new Dictionary<string, object> { { paramName, value } });
    }

    public void LogEvent(string name, string paramName, double value)
    {
        AnalyticsEvent.Custom(name, new Dictionary<string, object> { { paramName, value } });
    }

    public void LogEvent(string name, string paramName, int value)
    {
        AnalyticsEvent.Custom(name, new Dictionary<string, object> { { paramName, value } });
    }

    public void LogEvent(string name, string paramName, long value)
    {
        AnalyticsEvent.Custom(name, new Dictionary<string, object> { { paramName, value } });
    }
}

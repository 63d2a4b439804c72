// Stand-in for the Flurry Analytics SDK's FlurryAnalytics.Flurry, the calls that FlurryAnalyticsManager
// makes (the SDK's enums are in src/FlurryAnalytics): each prints. An event is Recorded while a session
// is open, else Failed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlurryAnalytics
{
    public static class Flurry
    {
        private static bool sessionOpen;

        public static void SetLogLevel(LogLevel logLevel)
        {
            Console.WriteLine("[Flurry] SetLogLevel " + logLevel);
        }

        public static void StartSession(string apiKey)
        {
            Console.WriteLine("[Flurry] StartSession " + apiKey);
            sessionOpen = true;
        }

        public static void EndSession()
        {
            Console.WriteLine("[Flurry] EndSession");
            sessionOpen = false;
        }

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Console.WriteLine("[Flurry] LogEvent " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}: " + (sessionOpen ? EventRecordStatus.Recorded : EventRecordStatus.Failed));
        }
    }
}

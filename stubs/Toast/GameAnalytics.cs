// Stand-in for Toast Analytics' Toast.Analytics.GameAnalytics, the static calls that
// ToastAnalyticsManager makes: each prints; initializeSdk answers 0 (success).
using System;

namespace Toast.Analytics
{
    public static class GameAnalytics
    {
        public static void setDebugMode(bool enable)
        {
            Console.WriteLine("[Toast] setDebugMode " + enable);
        }

        public static int initializeSdk(string appId, string companyId, string appVersion, bool useLoggingUserId)
        {
            Console.WriteLine("[Toast] initializeSdk " + appId + " " + companyId + " " + appVersion + " " + useLoggingUserId);
            // Always answers 0 and contacts no service, whatever the ids passed, unlike the real
            // SDK, which sets up its analytics session.
            return 0;
        }

        public static void traceActivation()
        {
            Console.WriteLine("[Toast] traceActivation");
        }

        public static void traceDeactivation()
        {
            Console.WriteLine("[Toast] traceDeactivation");
        }

        public static void traceEvent(string eventType, string eventCode, string param1, string param2)
        {
            Console.WriteLine("[Toast] traceEvent " + eventType + " / " + eventCode + " / " + param1 + " / " + param2);
        }

        public static void traceLevelUp(int level)
        {
            Console.WriteLine("[Toast] traceLevelUp " + level);
        }

        public static void traceMoneyAcquisition(string usageCode, string type, double amount)
        {
            Console.WriteLine("[Toast] traceMoneyAcquisition " + usageCode + " " + type + " " + amount);
        }

        public static void traceMoneyConsumption(string usageCode, string type, double amount)
        {
            Console.WriteLine("[Toast] traceMoneyConsumption " + usageCode + " " + type + " " + amount);
        }
    }
}

// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics, the static calls that
// GameAnalyticsManager makes: each prints.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Console.WriteLine("[GameAnalytics] Initialize");
        }

        public static void SetEnabledManualSessionHandling(bool enabled)
        {
            Console.WriteLine("[GameAnalytics] SetEnabledManualSessionHandling " + enabled);
        }

        /// <summary>
        /// This stub only prints, while the real SDK queues a progression event for sending to
        /// GameAnalytics.
        /// </summary>
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Console.WriteLine("[GameAnalytics] NewProgressionEvent " + progressionStatus + " " + progression01 + " / " + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Console.WriteLine("[GameAnalytics] NewProgressionEvent " + progressionStatus + " " + progression01 + " / " + progression02 + " / " + progression03);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Console.WriteLine("[GameAnalytics] NewResourceEvent " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }
    }
}

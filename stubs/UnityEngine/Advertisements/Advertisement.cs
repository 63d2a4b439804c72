// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult as
// UnityAdsManager uses them. No placement is ever ready; Show answers Failed. Only a test's own call to
// Advertisement.TestLoad(placementId) makes one ready; Show of a ready placement answers Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static HashSet<string> ready = new HashSet<string>();

        /// <summary>Test hook: the placement gets an ad (nothing in the game calls it).</summary>
        public static void TestLoad(string placementId)
        {
            Console.WriteLine("[UnityAds] TestLoad " + placementId);
            ready.Add(placementId);
        }

        public static bool IsReady(string placementId)
        {
            bool isReady = ready.Contains(placementId);
            Console.WriteLine("[UnityAds] IsReady " + placementId + " = " + isReady);
            return isReady;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ready.Remove(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("[UnityAds] Show " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }
    }
}

// Stand-in for Google Mobile Ads' InterstitialAd: a load fails (OnAdFailedToLoad) and IsLoaded() stays
// false. Only a test's own call to InterstitialAd.TestLoad() loads the live interstitials; Show() of a
// loaded one plays it out at once and raises OnAdClosed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private static List<InterstitialAd> live = new List<InterstitialAd>();

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            live.Add(this);
            Console.WriteLine("[AdMob] InterstitialAd " + adUnitId);
        }

        /// <summary>Test hook: the interstitials created so far get an ad (nothing in the game calls it).</summary>
        public static void TestLoad()
        {
            foreach (InterstitialAd ad in live.ToArray())
            {
                ad.loaded = true;
                Console.WriteLine("[AdMob] TestLoad interstitial " + ad.adUnitId);
                if (ad.OnAdLoaded != null)
                    ad.OnAdLoaded(ad, EventArgs.Empty);
            }
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[AdMob] LoadAd interstitial " + adUnitId + ": no fill");
            loaded = false;
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded()
        {
            Console.WriteLine("[AdMob] IsLoaded interstitial " + adUnitId + " = " + loaded);
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("[AdMob] Show interstitial " + adUnitId + (loaded ? "" : ": not loaded"));
            if (!loaded)
                return;
            loaded = false;
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Console.WriteLine("[AdMob] Destroy interstitial " + adUnitId);
            live.Remove(this);
        }
    }
}

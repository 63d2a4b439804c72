// Stand-in for Google Mobile Ads' RewardBasedVideoAd (the shared Instance): a load fails
// (OnAdFailedToLoad) and IsLoaded() stays false. Only a test's own call to RewardBasedVideoAd.TestLoad()
// loads it; Show() of a loaded video plays it out at once: OnAdRewarded, then OnAdClosed.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        /// <summary>Test hook: the rewarded video gets an ad (nothing in the game calls it).</summary>
        public static void TestLoad()
        {
            Instance.loaded = true;
            Console.WriteLine("[AdMob] TestLoad rewarded " + Instance.adUnitId);
            if (Instance.OnAdLoaded != null)
                Instance.OnAdLoaded(Instance, EventArgs.Empty);
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Console.WriteLine("[AdMob] LoadAd rewarded " + adUnitId + ": no fill");
            loaded = false;
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded()
        {
            Console.WriteLine("[AdMob] IsLoaded rewarded " + adUnitId + " = " + loaded);
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("[AdMob] Show rewarded " + adUnitId + (loaded ? "" : ": not loaded"));
            if (!loaded)
                return;
            loaded = false;
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward());
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}

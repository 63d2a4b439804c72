// Stand-in for Google Mobile Ads' BannerView: no banner ever loads (LoadAd raises OnAdFailedToLoad);
// Show, Hide and Destroy only print.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Console.WriteLine("[AdMob] BannerView " + adUnitId + " " + adSize + " " + position);
        }

        /// <summary>
        /// This stub always fails and never raises OnAdLoaded, while the real BannerView requests
        /// an ad and raises OnAdLoaded when one loads.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[AdMob] LoadAd banner " + adUnitId + ": no fill");
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Show() { Console.WriteLine("[AdMob] Show banner " + adUnitId); }

        public void Hide() { Console.WriteLine("[AdMob] Hide banner " + adUnitId); }

        public void Destroy() { Console.WriteLine("[AdMob] Destroy banner " + adUnitId); }
    }
}

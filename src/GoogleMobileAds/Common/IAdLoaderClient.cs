using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Internal interface for ad loader client.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Subscribe to both events before calling LoadAd, so a result raised early is not missed.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads the ad.
        void LoadAd(global::GoogleMobileAds.Api.AdRequest request);
    }
}

using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum indicating the ad type to be requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only member and is 0, so the default value selects it.
        /// </summary>
        CustomTemplate
    }
}

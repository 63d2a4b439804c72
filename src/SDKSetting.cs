/*
 * Holds per-build SDK settings as an asset; GPGSManager and UnityAdsManager load it with
 * Resources.Load by the type's name, so the asset must be named SDKSetting inside a Resources
 * folder.
 */
using UnityEngine;
public class SDKSetting : ScriptableObject
{
    public bool isDebug;

    // ==================Toast 관련=========================
    public string toastAppID;

    public string toastCompanyID;

    // ==================Flurry 관련=========================
    public string flurryAndroidKey;

    public string flurryIOSKey;


    // ==================ADMOB 관련=========================
    public string admobTopBannerID;

    public string admobBottomBannerID;

    public string admobBigBannerID;

    /// <summary> 정지 광고 </summary>
    public string admobInterstitialID;

    public string admobRewardID;


    // ==================Unity Ad 관련=========================
    public string unityPlacmentID;
}

/*
 * Wraps the Google Mobile Ads SDK for three banners, one interstitial and the rewarded video, with
 * IDs read from the SDKSetting resource. Init runs in a fixed order. IDs come first because every
 * ad object is built from them, then the ad objects, then SetDebug, which subscribes logging
 * handlers to those objects and would fail on any still null. Full-screen ads reload after
 * closing, and the Is...Loaded checks also request a load when nothing is ready. Results go back
 * to AdManager through the stored interstitial and reward callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

using GoogleMobileAds.Api;

public class AdmobManager
{
    private BannerView topBanner;
    private BannerView bottomBanner;
    private BannerView bigBanner;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    private string topBannerID;
    private string bottomBannerID;
    private string bigBannerID;
    private string interstitialID;
    private string rewardedID;

    private UnityAction m_actionCompleteInter;

    /// <summary>
    /// Receives true when AdMob grants a reward; this class never reports false, so a video closed
    /// without a reward sends nothing.
    /// </summary>
    private UnityAction<bool> m_actionRewardResult;

    public AdmobManager()
    {

    }

    /// <summary>
    /// Builds a fresh request on every read, so each load below gets its own AdRequest.
    /// </summary>
    private AdRequest adRequest
    {
        get
        {
            return new AdRequest.Builder().Build();
        }
    }

    private void SetIds()
    {
        SDKSetting sdkSetting = Resources.Load<SDKSetting>("SDKSetting");

        topBannerID = sdkSetting.admobTopBannerID;
        bottomBannerID = sdkSetting.admobBottomBannerID;
        bigBannerID = sdkSetting.admobBigBannerID;
        interstitialID = sdkSetting.admobInterstitialID;
        rewardedID = sdkSetting.admobRewardID;
    }

    public void SetRewardCallback(UnityAction<bool> actionRewardResult)
    {
        m_actionRewardResult = actionRewardResult;
    }

    public void SetInterstitialCallback(UnityAction actionCompleteInter)
    {
        m_actionCompleteInter = actionCompleteInter;
    }

    public void Init()
    {
        SetIds();

        InitBanner();
        InitBigBanner();
        InitInterstitial();
        InitRewarded();
        SetDebug();
    }

    private void SetDebug()
    {
        SDKSetting sdkSetting = Resources.Load<SDKSetting>("SDKSetting");

        // Debug logging only; with isDebug off, no load events are observed here.
        if (sdkSetting.isDebug == false)
        {
            return;
        }

        topBanner.OnAdFailedToLoad += (sender, args) => { Debug.LogError("topBanner LoadFail = " + args.Message); };
        bottomBanner.OnAdFailedToLoad += (sender, args) => { Debug.LogError("bottomBanner LoadFail = " + args.Message); };
        bigBanner.OnAdFailedToLoad += (sender, args) => { Debug.LogError("bigBanner LoadFail = " + args.Message); };
        interstitial.OnAdFailedToLoad += (sender, args) => { Debug.LogError("interstitial LoadFail = " + args.Message); };
        rewardBasedVideo.OnAdFailedToLoad += (sender, args) => { Debug.LogError("Reward LoadFail = " + args.Message); };

        topBanner.OnAdLoaded += (sender, args) => { Debug.Log("topBanner Load Success"); };
        bottomBanner.OnAdLoaded += (sender, args) => { Debug.Log("bottomBanner Load Success"); };
        bigBanner.OnAdLoaded += (sender, args) => { Debug.Log("bigBanner Load Success"); };
        interstitial.OnAdLoaded += (sender, args) => { Debug.Log("interstitial Load Success"); };
        rewardBasedVideo.OnAdLoaded += (sender, args) => { Debug.Log("Reward Load Success"); };
    }

    /// <summary>
    /// Destroys the banners and the interstitial and clears their fields, so no Show or Hide method
    /// may be called afterwards. The rewarded video, taken from the SDK's shared instance, is left
    /// as is.
    /// </summary>
    public void Release()
    {
        topBanner.Destroy();
        bottomBanner.Destroy();
        bigBanner.Destroy();
        interstitial.Destroy();

        topBanner = null;
        bottomBanner = null;
        bigBanner = null;
        interstitial = null;
    }

    private void InitBanner()
    {
        // Each banner is loaded at once but hidden right away, so it stays off screen until its
        // Show method is called. The top banner uses a custom 240 by 45 size, the bottom one the
        // standard size.
        topBanner = new BannerView(topBannerID, new AdSize(240, 45), AdPosition.Top);
        topBanner.LoadAd(adRequest);
        topBanner.Hide();

        bottomBanner = new BannerView(bottomBannerID, AdSize.Banner, AdPosition.Bottom);
        bottomBanner.LoadAd(adRequest);
        bottomBanner.Hide();
    }

    public void ShowTopBanner()
    {
        topBanner.Show();
    }

    public void HideTopBanner()
    {
        topBanner.Hide();
    }

    public void ShowBottomBanner()
    {
        bottomBanner.Show();
    }

    public void HideBottomBanner()
    {
        bottomBanner.Hide();
    }

    private void InitBigBanner()
    {
        bigBanner = new BannerView(bigBannerID, new AdSize(320, 215), AdPosition.Top);
        bigBanner.LoadAd(adRequest);
        bigBanner.Hide();
    }

    public void ShowBigBanner()
    {
        bigBanner.Show();
    }

    public void HideBigBanner()
    {
        bigBanner.Hide();
    }

    private void InitInterstitial()
    {
        interstitial = new InterstitialAd(interstitialID);
        LoadInterstitial();

        // Subscribed once here; CallbackClose then handles every later close of this same object.
        interstitial.OnAdClosed += CallbackClose;
    }

    private void LoadInterstitial()
    {
        interstitial.LoadAd(adRequest);
    }

    /// <summary>
    /// A failed load is not retried on its own, so a check that finds nothing loaded requests the next one.
    /// </summary>
    public bool IsInterstitialLoaded()
    {
        bool isLoaded = interstitial.IsLoaded();
        if (!isLoaded)
            LoadInterstitial();
        return isLoaded;
    }

    public void ShowInterstitial(UnityAction onComplete)
    {
        // Replaces any earlier completion action; CallbackClose calls it once when this ad is
        // dismissed.
        m_actionCompleteInter = onComplete;
        interstitial.Show();
    }

    private void CallbackClose(object sender, System.EventArgs args)
    {
        if (m_actionCompleteInter != null)
        {
            m_actionCompleteInter();
        }

        // Cleared after use so a later close cannot run the same action twice; the reload readies
        // the next show.
        m_actionCompleteInter = null;
        LoadInterstitial();
    }

    private void InitRewarded()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += CallbackReward;
        rewardBasedVideo.OnAdClosed += CallbackRewardClose;

        RequestRewardBasedVideo();
    }
    /// <summary>
    /// As for the interstitial, a check that finds nothing loaded requests the next video.
    /// </summary>
    public bool IsRewardLoaded()
    {
        bool isLoaded = rewardBasedVideo.IsLoaded();
        if (!isLoaded)
            RequestRewardBasedVideo();
        return isLoaded;
    }

    public void ShowRewardAd()
    {
        // If nothing is loaded, the call returns silently and no result reaches the reward
        // callback.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    private void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(adRequest, rewardedID);
    }

    private void CallbackReward(object sender, Reward args)
    {
        Debug.Log("CallbackReward");

        if (m_actionRewardResult != null)
        {
            m_actionRewardResult(true);
        }
    }

    private void CallbackRewardClose(object sender, System.EventArgs args)
    {
        Debug.Log("CallbackRewardClose");
        // Only requests the next video; the reward itself was already reported by CallbackReward,
        // if one was earned.
        RequestRewardBasedVideo();
    }
}

/*
 * Routes the game's ad requests through one lazily created instance: banners and interstitials go
 * only to AdMob, while a rewarded request tries AdMob, then AppLovin, then Unity Ads. Init must
 * run first, since it builds the networks and points their reward callbacks at RewardedResult,
 * which forwards to the one listener set by SetShowResultAction. The remove-ads flag blocks
 * banners and interstitials but not rewarded ads.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdManager
{
    private static AdManager instance = null;

    private AdmobManager admob = null;
    private ApplovinManager applovin = null;
    private UnityAdsManager unityAds = null;

    private bool isRemoveAD { get { return Singleton<DataManager>.Instance.common.isRemoveAds; } }

    private UnityAction<bool> actionShowResult;

    #region interstitial variables
    private float m_interShowTime = 0f;
    private int m_requestInterCount = 0;
    #endregion

    public AdManager()
    {

    }

    public static AdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdManager();
            }

            return instance;
        }
    }

    public void Init()
    {
        admob = new AdmobManager();

        // AppLovin reaches this object by name, so the name must match the listener name in
        // ApplovinManager.Init; DontDestroyOnLoad keeps it alive across scene loads.
        GameObject applovinObj = new GameObject("ApplovinManager");
        Object.DontDestroyOnLoad(applovinObj);
        applovin = applovinObj.AddComponent<ApplovinManager>();

        unityAds = new UnityAdsManager();

        admob.Init();
        applovin.Init();
        unityAds.Init();

        unityAds.SetRewardCallback(RewardedResult);
        admob.SetRewardCallback(RewardedResult);
        applovin.SetRewardCallback(RewardedResult);
    }

    public void Release()
    {
        admob.Release();
    }

    private void BuyRemoveAD()
    {
        if (isRemoveAD)
        {
            HideTopBanner();
            HideBicBanner();
        }
    }

    public void ShowTopBanner()
    {
        if (isRemoveAD)
        {
            return;
        }

        admob.ShowTopBanner();
    }

    public void HideTopBanner()
    {
        admob.HideTopBanner();
    }

    public void ShowBottomBanner()
    {
        if (isRemoveAD)
        {
            return;
        }

        admob.ShowBottomBanner();
    }

    public void HideBottomBanner()
    {
        admob.HideBottomBanner();
    }

    public void ShowBicBanner()
    {
        if (isRemoveAD)
        {
            return;
        }

        admob.ShowBigBanner();
    }

    public void HideBicBanner()
    {
        admob.HideBigBanner();
    }

    /// <summary>
    /// onComplete always runs: at once when ads are removed or no interstitial is loaded, otherwise
    /// when AdMob reports the ad closed.
    /// </summary>
    public void ShowInterstitial(UnityAction onComplete = null)
    {
        if (isRemoveAD)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        if (admob.IsInterstitialLoaded())
        {
            admob.ShowInterstitial(onComplete);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    public bool IsShowRewarded()
    {
        // The checks short-circuit, so while AdMob is ready the other networks are neither queried
        // nor asked to reload.
        return admob.IsRewardLoaded() || applovin.isReadyShow() || unityAds.isReadyShow();
    }

    public void ShowRewarded()
    {
        // Counted on every call, even when no network is ready and the listener gets false.
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.SHOW_REWARDAD, 1);

        if (admob.IsRewardLoaded())
        {
            admob.ShowRewardAd();
        }
        else if (applovin.isReadyShow())
        {
            applovin.ShowAd();
        }
        else if (unityAds.isReadyShow())
        {
            unityAds.ShowAd();
        }
        else if (actionShowResult != null)
        {
            actionShowResult(false);
        }
    }

    public void SetShowResultAction(UnityAction<bool> callBack)
    {
        actionShowResult = callBack;
    }

    private void RewardedResult(bool isSuccess)
    {
        if (actionShowResult != null)
        {
            actionShowResult(isSuccess);
        }
    }

    public void CheckInterstitial(UnityAction onComplete = null)
    {
        m_requestInterCount++;
        
        // Shows once 300 real seconds have passed since the last show, or when the count reaches 2
        // if GetLevelData(2, 10) is clear and 3 otherwise. With a limit of 3 and under 300
        // seconds, calls one and two only run onComplete and the third shows. Both counters reset
        // even if nothing is then shown.
        if (Time.realtimeSinceStartup - m_interShowTime >= 300f ||
            m_requestInterCount >= (Singleton<DataManager>.Instance.stage.GetLevelData(2, 10).saveData.state == STAGE_STATE.CLEAR ? 2 : 3))
        {
            m_requestInterCount = 0;
            m_interShowTime = Time.realtimeSinceStartup;
            ShowInterstitial(onComplete);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }
}

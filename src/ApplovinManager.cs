/*
 * Connects the AppLovin plugin to the game: Init sets this object's name as the event listener,
 * starts the SDK and preloads one interstitial and one rewarded ad. The SDK then reports back by
 * calling onAppLovinEventReceived with an event string. That method runs the stored interstitial
 * completion or reward callback and reloads after an ad is hidden.
 */
using UnityEngine.Events;
using UnityEngine;

public class ApplovinManager : MonoBehaviour
{
    private UnityAction m_actionCompleteInter;
    private UnityAction<bool> m_actioRewardResult;

    public ApplovinManager()
    {

    }

    public void Init()
    {
        // Must match the GameObject name AdManager gives this component, or events will not
        // arrive.
        AppLovin.SetUnityAdListener("ApplovinManager");
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
    }

    public void SetRewardCallback(UnityAction<bool> actioRewardResult)
    {
        m_actioRewardResult = actioRewardResult;
    }

    public bool IsInterstitialLoaded()
    {
        return AppLovin.HasPreloadedInterstitial();
    }

    public void ShowInterstitial(UnityAction actionCompleteInter)
    {
        m_actionCompleteInter = actionCompleteInter;
        AppLovin.ShowInterstitial();
    }

    /// <summary>
    /// A failed load is not retried on its own, so a check that finds no rewarded ad ready requests the next one.
    /// </summary>
    public bool isReadyShow()
    {
        bool isReady = AppLovin.IsIncentInterstitialReady(null);
        if (!isReady)
            AppLovin.LoadRewardedInterstitial();
        return isReady;
    }

    public void ShowAd()
    {
        AppLovin.ShowRewardedInterstitial();
    }

    /// <summary>
    /// Events are matched by substring in branch order, so the first key a string contains decides
    /// the branch.
    /// </summary>
    void onAppLovinEventReceived(string strEvent)
    {
        if (strEvent.Contains("DISPLAYEDINTER") == true)
        {

        }
        else if (strEvent.Contains("HIDDENINTER") == true)
        {
            if (m_actionCompleteInter != null)
            {
                m_actionCompleteInter();
            }

            // Cleared so the next HIDDENINTER event does not repeat this action.
            m_actionCompleteInter = null;
            AppLovin.PreloadInterstitial();
        }
        else if (strEvent.Contains("LOADEDINTER") == true || strEvent.Contains("LOADINTERFAILED") == true)
        {
            
        }
        else if (strEvent.Contains("REWARDAPPROVEDINFO") == true)
        {
            if (m_actioRewardResult != null)
            {
                m_actioRewardResult(true);
            }
        }
        else if (strEvent.Contains("LOADEDREWARDED") == true || strEvent.Contains("LOADREWARDEDFAILED") == true)
        {
            
        }
        else if (strEvent.Contains("HIDDENREWARDED") == true)
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }
}

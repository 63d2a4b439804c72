/*
 * Shows a Unity Ads placement named in the SDKSetting asset and reports to one stored callback
 * whether the ad was watched to the end.
 */
using UnityEngine.Events;
using UnityEngine.Advertisements;
public class UnityAdsManager
{
    private UnityAction<bool> actionRewardResult = null;
    private string placementID;
    public UnityAdsManager()
    {

    }
    /// <summary>
    /// Must run before isReadyShow or ShowAd, since placementID is null until then.
    /// </summary>
    public void Init()
    {
        SDKSetting setting = UnityEngine.Resources.Load<SDKSetting>(nameof(SDKSetting));
        placementID = setting.unityPlacmentID;
    }

    public void SetRewardCallback(UnityAction<bool> callBack)
    {
        actionRewardResult = callBack;
    }

    public bool isReadyShow()
    {
        return Advertisement.IsReady(placementID);
    }
    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = this.ShowResult;

        Advertisement.Show(placementID, options);
    }

    private void ShowResult(ShowResult result)
    {
        if (actionRewardResult != null)
        {
            // Only Finished counts as true, while Skipped and Failed give false; the callback is
            // kept for later ads and is replaced only by SetRewardCallback.
            actionRewardResult(result == UnityEngine.Advertisements.ShowResult.Finished);
        }
    }
}

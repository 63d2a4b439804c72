/*
 * Sends the same game events to Toast Analytics, whose API is reached as GameAnalytics through the
 * Toast.Analytics namespace, not the GameAnalyticsSDK class of the same name. Init reads the debug
 * flag and the app and company IDs from the SDKSetting resource. Session state is traced as
 * activation and deactivation.
 */
using UnityEngine;
using Toast.Analytics;

public class ToastAnalyticsManager : IBaseAnalytics
{
    public void Init()
    {
        SDKSetting sdkSetting = Resources.Load<SDKSetting>("SDKSetting");
        GameAnalytics.setDebugMode(sdkSetting.isDebug);

        int resultCode = GameAnalytics.initializeSdk(sdkSetting.toastAppID, sdkSetting.toastCompanyID, Application.version, false);

        // A nonzero result is only logged; Init still traces activation whether or not the SDK
        // started.
        if (resultCode != 0)
        {
            Debug.Log(string.Format("Toast Analytics Fail {0}", resultCode)); 
        }

        GameAnalytics.traceActivation();
    }

    public void SetActiveSession(bool isActive)
    {
        if (isActive == true)
        {
            GameAnalytics.traceActivation();
        }
        else
        {
            GameAnalytics.traceDeactivation();
        }
    }

    public void ClearLevel(int chapter, int level)
    {
        GameAnalytics.traceEvent("STAGE", "CLEAR LEVEL",
            string.Format("Chapter {0:D2}", chapter), string.Format("Level {0:D2}", level));
        // Also traces a level-up numbered by the stage's index, looked up in DataManager for this
        // chapter and level.
        GameAnalytics.traceLevelUp(Singleton<DataManager>.Instance.stage.GetLevelData(chapter, level).index);
    }

    public void RevivalType(AnalyticsManager.REVIVAL_TYPE type)
    {
        GameAnalytics.traceEvent("STAGE", "REVIVAL TYPE", type.ToString(), string.Empty);
    }

    public void RevivalStage(int chapter, int level)
    {
        GameAnalytics.traceEvent("STAGE", "REVIVAL LEVEL",
            string.Format("Chapter {0:D2}", chapter), string.Format("Level {0:D2}", level));
    }

    public void BuyItem(ITEM_TYPE type)
    {
        GameAnalytics.traceEvent("ITEM", "BUY", type.ToString(), string.Empty);
    }

    public void ShowADItem(ITEM_TYPE type)
    {
        GameAnalytics.traceEvent("ITEM", "Show AD", type.ToString(), string.Empty);
    }

    public void UseItem(ITEM_TYPE type)
    {
        GameAnalytics.traceEvent("ITEM", "USE", type.ToString(), string.Empty);
    }

    public void SelectInappItem(bool isCoin, int coin)
    {
        // Coin packs log their amount and other purchases log REMOVE_Ads; the fourth field is left
        // empty.
        GameAnalytics.traceEvent("INAPP", "SELECT", isCoin == true ? coin.ToString() : "REMOVE_Ads", string.Empty);
    }

    public void PurchaseInappItem(bool isCoin, int coin)
    {
        GameAnalytics.traceEvent("INAPP", "PURCHASE", isCoin == true ? coin.ToString() : "REMOVE_Ads", string.Empty);
    }

    public void GetCoin(int coin)
    {
        // Acquisition and consumption both use the currency Coin with a fixed "0" as the second
        // argument.
        GameAnalytics.traceMoneyAcquisition("Coin", "0", coin);
    }

    public void UseCoin(int coin)
    {
        GameAnalytics.traceMoneyConsumption("Coin", "0", coin);
    }
}

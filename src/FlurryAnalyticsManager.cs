/*
 * Init reads the SDKSetting resource, sets Flurry's log level from its debug flag and opens a
 * session on the Android key, and SetActiveSession later opens or ends that session. Each event
 * method builds a new string dictionary and passes it to Flurry.LogEvent under a fixed event name.
 * This keeps Flurry's types out of the callers. Chapter and level are sent zero-padded. An in-app
 * product is sent as its coin amount or as a fixed remove-ads name.
 */
using System.Collections.Generic;
using UnityEngine;
using FlurryAnalytics;

/// <summary>
/// Flurry Analytics backend: a session on the Android key, and every game event as a named event with
/// its values as parameters.
/// </summary>
public class FlurryAnalyticsManager : IBaseAnalytics
{
    public void Init()
    {
        // If the SDKSetting asset is missing, Resources.Load gives null and the next line throws.
        SDKSetting sdkSetting = Resources.Load<SDKSetting>("SDKSetting");
        Flurry.SetLogLevel(sdkSetting.isDebug == true ? LogLevel.All : LogLevel.None);
        Flurry.StartSession(sdkSetting.flurryAndroidKey);
    }

    public void SetActiveSession(bool isActive)
    {
        if (isActive == true)
        {
            Flurry.StartSession(Resources.Load<SDKSetting>("SDKSetting").flurryAndroidKey);
        }
        else
        {
            Flurry.EndSession();
        }
    }

    public void ClearLevel(int chapter, int level)
    {
        // D2 pads to at least two digits: chapter 3 gives "03", level 12 stays "12", and 105 stays
        // "105".
        Flurry.LogEvent("CLEAR LEVEL", new Dictionary<string, string>
        {
            { "Chapter", string.Format("{0:D2}", chapter) },
            { "Level", string.Format("{0:D2}", level) },
        });
    }

    public void RevivalType(AnalyticsManager.REVIVAL_TYPE type)
    {
        Flurry.LogEvent("REVIVAL TYPE", new Dictionary<string, string> { { "Type", type.ToString() } });
    }

    public void RevivalStage(int chapter, int level)
    {
        Flurry.LogEvent("REVIVAL LEVEL", new Dictionary<string, string>
        {
            { "Chapter", string.Format("{0:D2}", chapter) },
            { "Level", string.Format("{0:D2}", level) },
        });
    }

    public void BuyItem(ITEM_TYPE type)
    {
        Flurry.LogEvent("ITEM BUY", new Dictionary<string, string> { { "Item", type.ToString() } });
    }

    public void ShowADItem(ITEM_TYPE type)
    {
        Flurry.LogEvent("ITEM Show AD", new Dictionary<string, string> { { "Item", type.ToString() } });
    }

    public void UseItem(ITEM_TYPE type)
    {
        Flurry.LogEvent("ITEM USE", new Dictionary<string, string> { { "Item", type.ToString() } });
    }

    public void SelectInappItem(bool isCoin, int coin)
    {
        // When isCoin is false, the coin argument is ignored and the product is logged as
        // REMOVE_Ads; PurchaseInappItem follows the same rule.
        Flurry.LogEvent("INAPP SELECT", new Dictionary<string, string> { { "Product", isCoin == true ? coin.ToString() : "REMOVE_Ads" } });
    }

    public void PurchaseInappItem(bool isCoin, int coin)
    {
        Flurry.LogEvent("INAPP PURCHASE", new Dictionary<string, string> { { "Product", isCoin == true ? coin.ToString() : "REMOVE_Ads" } });
    }

    public void GetCoin(int coin)
    {
        Flurry.LogEvent("COIN GET", new Dictionary<string, string> { { "Coin", coin.ToString() } });
    }

    public void UseCoin(int coin)
    {
        Flurry.LogEvent("COIN USE", new Dictionary<string, string> { { "Coin", coin.ToString() } });
    }
}

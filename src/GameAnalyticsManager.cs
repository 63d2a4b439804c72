/*
 * Reports game events to the GameAnalytics SDK. Level clears, revivals and in-app choices become
 * progression events, while items and coins become resource events marked Source when gained and
 * Sink when spent.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class GameAnalyticsManager : IBaseAnalytics
{
    public void Init()
    {
        GameAnalytics.Initialize();
    }

    public void SetActiveSession(bool isActive)
    {
        GameAnalytics.SetEnabledManualSessionHandling(isActive);
    }

    public void ClearLevel(int chapter, int level)
    {
        // D2 pads to two digits, so chapter 3, level 7 is sent as Chapter 03 and Level 07.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
            string.Format("Chapter {0:D2}", chapter), string.Format("Level {0:D2}", level));
    }

    public void RevivalType(AnalyticsManager.REVIVAL_TYPE type)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined,
            "REVIVAL_TYPE", type.ToString());
    }

    public void RevivalStage(int chapter, int level)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined,
            "REVIVAL_STAGE", string.Format("Chapter {0:D2}", chapter), string.Format("Level {0:D2}", level));
    }

    public void BuyItem(ITEM_TYPE type)
    {
        // BuyItem and ShowADItem send the same Source event of one item, so reports cannot tell
        // them apart.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "ITEM", 1, type.ToString(), type.ToString());
    }

    public void ShowADItem(ITEM_TYPE type)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "ITEM", 1, type.ToString(), type.ToString());
    }

    public void UseItem(ITEM_TYPE type)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "ITEM", 1, type.ToString(), type.ToString());
    }

    public void SelectInappItem(bool isCoin, int coin)
    {
        // For coin packs the amount is the event's third part, such as 500 for coin 500; otherwise
        // REMOVE_Ads is sent.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined,
            "INAPP", "SELECT", isCoin == true ? coin.ToString() : "REMOVE_Ads");
    }

    public void PurchaseInappItem(bool isCoin, int coin)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined,
            "INAPP", "PURCHASE", isCoin == true ? coin.ToString() : "REMOVE_Ads");
    }

    public void GetCoin(int coin)
    {
        // The coin amount is the resource amount, with COIN as the currency, item type and item
        // id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "COIN", coin, "COIN", "COIN");
    }

    public void UseCoin(int coin)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "COIN", coin, "COIN", "COIN");
    }
}

/*
 * Fans each analytics call out to every registered backend. The backends share the IBaseAnalytics
 * interface that this class also implements, so callers use one object for all services. Init
 * fills the list with the Toast, GameAnalytics and Flurry backends in that order and initialises
 * each, and later calls reach them in the same order. In the editor, Init and every other method
 * return at once, so nothing is registered or sent there.
 */
using System.Collections.Generic;

using UnityEngine;

using GameAnalyticsSDK;
using Toast.Analytics;

using Random = UnityEngine.Random;

public class AnalyticsManager : Singleton<AnalyticsManager>, IBaseAnalytics
{
    /// <summary>
    /// Passed unchanged to each backend; the Toast and GameAnalytics backends report it by its name
    /// via ToString, such as ADVERTISE or COIN.
    /// </summary>
    public enum REVIVAL_TYPE
    {
        ADVERTISE,
        COIN
    }

    /// <summary>
    /// Empty until Init runs; any call made before that reaches no backend.
    /// </summary>
    private List<IBaseAnalytics> m_listAnalytics = new List<IBaseAnalytics>();

    public void Init()
    {
        if (Application.isEditor == true)
        {
            return;
        }

        // Clearing first means a second Init replaces the backends instead of adding duplicates
        // that would double every event.
        m_listAnalytics.Clear();

        m_listAnalytics.Add(new ToastAnalyticsManager());
        m_listAnalytics.Add(new GameAnalyticsManager());
        m_listAnalytics.Add(new FlurryAnalyticsManager());
        
        // The count is read once. Backends are initialised one after another, so an exception in
        // one stops the rest from initialising.
        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].Init();
        }
    }

    public void SetActiveSession(bool isActive)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].SetActiveSession(isActive);
        }
    }

    public void ClearLevel(int chapter, int level)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].ClearLevel(chapter, level);
        }
    }

    public void RevivalType(REVIVAL_TYPE type)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].RevivalType(type);
        }
    }

    public void RevivalStage(int chapter, int level)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].RevivalStage(chapter, level);
        }
    }

    public void BuyItem(ITEM_TYPE type)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].BuyItem(type);
        }
    }

    public void ShowADItem(ITEM_TYPE type)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].ShowADItem(type);
        }
    }

    public void UseItem(ITEM_TYPE type)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].UseItem(type);
        }
    }

    /// <summary>
    /// isCoin false marks the remove-ads purchase; otherwise coin carries the coin amount.
    /// </summary>
    public void PurchaseInappItem(bool isCoin, int coin)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].PurchaseInappItem(isCoin, coin);
        }
    }

    public void SelectInappItem(bool isCoin, int coin)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].SelectInappItem(isCoin, coin);
        }
    }

    /// <summary>
    /// coin is the amount gained; UseCoin below reports the amount spent in the same way.
    /// </summary>
    public void GetCoin(int coin)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].GetCoin(coin);
        }
    }

    public void UseCoin(int coin)
    {
        if (Application.isEditor == true)
        {
            return;
        }

        for (int i = 0, cnt = m_listAnalytics.Count ; i < cnt ; i++)
        {
            m_listAnalytics[i].UseCoin(coin);
        }
    }
}

// Stand-in for the AppLovin plugin's static AppLovin class, as ApplovinManager calls it. Like the plugin,
// it reports by sending event names to onAppLovinEventReceived(string) on the GameObject named by
// SetUnityAdListener. No ad ever loads (LOADINTERFAILED / LOADREWARDEDFAILED). Only a test's own call
// to AppLovin.TestLoad() loads an interstitial and a rewarded ad; showing a loaded one plays it out at
// once (HIDDENINTER; REWARDAPPROVEDINFO then HIDDENREWARDED).
using System;
using UnityEngine;

public static class AppLovin
{
    private static string listenerName;
    private static bool interstitialLoaded;
    private static bool rewardedLoaded;

    /// <summary>Test hook: an interstitial and a rewarded ad load (nothing in the game calls it).</summary>
    public static void TestLoad()
    {
        Console.WriteLine("[AppLovin] TestLoad");
        interstitialLoaded = true;
        rewardedLoaded = true;
        Send("LOADEDINTER");
        Send("LOADEDREWARDED");
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        Console.WriteLine("[AppLovin] SetUnityAdListener " + gameObjectName);
        listenerName = gameObjectName;
    }

    public static void InitializeSdk()
    {
        Console.WriteLine("[AppLovin] InitializeSdk");
    }

    public static void PreloadInterstitial()
    {
        Console.WriteLine("[AppLovin] PreloadInterstitial: no fill");
        interstitialLoaded = false;
        Send("LOADINTERFAILED");
    }

    public static bool HasPreloadedInterstitial()
    {
        Console.WriteLine("[AppLovin] HasPreloadedInterstitial = " + interstitialLoaded);
        return interstitialLoaded;
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine("[AppLovin] ShowInterstitial" + (interstitialLoaded ? "" : ": not loaded"));
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial()
    {
        Console.WriteLine("[AppLovin] LoadRewardedInterstitial: no fill");
        rewardedLoaded = false;
        Send("LOADREWARDEDFAILED");
    }

    public static bool IsIncentInterstitialReady(string placement)
    {
        Console.WriteLine("[AppLovin] IsIncentInterstitialReady = " + rewardedLoaded);
        return rewardedLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        Console.WriteLine("[AppLovin] ShowRewardedInterstitial" + (rewardedLoaded ? "" : ": not loaded"));
        if (!rewardedLoaded)
            return;
        rewardedLoaded = false;
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    private static void Send(string evt)
    {
        foreach (GameObject go in Engine.AllObjects())
        {
            if (go.name != listenerName)
                continue;
            foreach (Component c in go.GetComponents<Component>())
                Engine.Call(c, "onAppLovinEventReceived", evt);
            return;
        }
    }
}

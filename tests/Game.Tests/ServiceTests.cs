/*
 * Exercises the game's outside services: sign-in and cloud save, achievements, in-app purchases,
 * banner, interstitial and rewarded ads, analytics and sharing. Each test starts from
 * Harness.Boot, either directly or through StartFirstLevel. It then taps named UI objects or calls
 * managers directly, and checks game data, on-screen text and the console lines captured by Said.
 * TestLoad calls mark an ad or purchase as available before the step that needs it. Restart passes
 * the directory returned by Boot back in, so a later run reopens the same save folder.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using Xunit;

public class ServiceTests
{
    const string Coin = "UITopPanel/m_TextCoin";

    /// <summary>What the stand-ins print, and the game logs, while the action runs.</summary>
    static string Said(Action action)
    {
        // Both streams go to one writer, so errors and ordinary lines land in a single text in the
        // order written. The finally puts the original writers back even when the action throws,
        // so the console is never left pointing at this temporary writer.
        TextWriter old = Console.Out, oldError = Console.Error;
        StringWriter said = new StringWriter();
        Console.SetOut(said);
        Console.SetError(said);
        try { action(); } finally { Console.SetOut(old); Console.SetError(oldError); }
        return said.ToString();
    }

    /// <summary>A new game, from the Lobby through Chapter and Ready to the first level.</summary>
    static void StartFirstLevel()
    {
        // Each tap needs the screen opened by the tap before it, so the order cannot change. The
        // last target names its parent so it picks the Ready scene's m_btnStart rather than the
        // one tapped earlier.
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        Harness.Tap("m_btnClose");
        Harness.Tap("UISceneReady(Clone)/m_btnStart");
    }

    /// <summary>
    /// Reads the coin value from saved data, not from the label.
    /// </summary>
    static int Coins() { return Singleton<DataManager>.Instance.common.coin; }

    /// <summary>
    /// Reads the progress value recorded for one chapter's achievement key; the tests expect 100
    /// for a cleared chapter.
    /// </summary>
    static double Reported(int chapter) { return ((Local)Social.Active).reported["YOUR_ACHIEVEMENT_ID_CHAPTER_" + chapter]; }

    /// <summary>
    /// Saved progress count of the mission found for one detail type.
    /// </summary>
    static int MissionCount(MISSION_DETAIL_TYPE type) { return Singleton<DataManager>.Instance.mission.GetMissioinDataFromDetailType(type).saveData.count; }

    /// <summary>
    /// Leaves the caller on the settings scene, where m_btnSave and m_btnLoad are tapped next.
    /// </summary>
    static void SignInFromSettings()
    {
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnOption");
        Harness.Tap("m_btnSign");
    }

    [Fact]
    public void SignInFromSettingsThenAtStartThenOut()
    {
        string dir = Harness.Boot();
        // Chapter 1 is marked clear before signing in, so the sign-in reports its achievement at
        // 100 without playing a level.
        Singleton<DataManager>.Instance.stage.arrayChapter[0].saveData.state = STAGE_STATE.CLEAR;
        SignInFromSettings();
        UIToggle toggle = Harness.Find<UISceneSetting>().m_toggleSign;
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("GOOGLE_LOGIN"));
        Assert.Same(toggle.m_spriteOn, toggle.m_imgButton.sprite);
        Assert.NotNull(Singleton<DataManager>.Instance.common.googleSaveMetaData);
        Assert.Equal(100, Reported(1));

        // Same directory, so the GOOGLE_LOGIN value of 1 saved above is read again and the player
        // is signed in at start.
        Harness.Restart(dir);
        Assert.True(Social.localUser.authenticated);
        Harness.Tap("m_btnOption");
        Harness.Tap("m_btnSign");
        // Looked up again because the settings scene was reopened after the restart.
        toggle = Harness.Find<UISceneSetting>().m_toggleSign;
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("GOOGLE_LOGIN"));
        Assert.Same(toggle.m_spriteOff, toggle.m_imgButton.sprite);
        Assert.Null(Singleton<DataManager>.Instance.common.googleSaveMetaData);
    }

    [Fact]
    public void SaveFromSettingsCommitsTheCloudSave()
    {
        string dir = Harness.Boot();
        SignInFromSettings();
        Harness.Tap("m_btnSave");
        Assert.Equal("Successfully saved", Harness.Text("UIPopupNotice(Clone)/m_textExplain"));
        // The cloud save lands under "cloud" in the boot directory, as a description file holding
        // "savefile" and a non-empty data file.
        Assert.Equal("savefile", File.ReadAllText(Path.Combine(dir, "cloud", "savedata.description")));
        Assert.True(new FileInfo(Path.Combine(dir, "cloud", "savedata.data")).Length > 0);
        // The save time label has the form year-month-day hour:minute, four digits then pairs of
        // two.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d$", Harness.Text("m_textSaveTimeValue"));
    }

    [Fact]
    public void LoadFromSettingsBringsBackTheSavedCoins()
    {
        Harness.Boot();
        SignInFromSettings();
        Harness.Tap("m_btnSave");
        // Closes the save notice before changing coins.
        Harness.Tap("m_btnOK");
        int saved = Coins();
        // The guide bonus adds 700 coins; this is the change the load below must undo.
        Singleton<ControlManager>.Instance.guide.RewardGuideBonus();
        Assert.Equal(saved + 700, Coins());

        Harness.Tap("m_btnLoad");
        Harness.Tap("m_btnYes");
        // Trimmed because only the words of the notice are compared.
        Assert.Equal("Load data successful", Harness.Text("UIPopupNotice(Clone)/m_textExplain").Trim());
        Assert.Equal(saved, Coins());
        Assert.Equal(saved.ToString(), Harness.Text(Coin));
    }

    [Fact]
    public void AchievementsButtonSignsInFirstAndAChapterClearReportsIt()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        // The player is signed out here, so the button has to sign in before the achievements UI
        // is shown.
        string said = Said(() => Harness.Tap("m_btnAchievement"));
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("[Social] ShowAchievementsUI", said);

        CommonData.SetSelectChapter(1);
        CommonData.SetSelectLevel(20);
        // Clearing level 20 of chapter 1 is expected to report that chapter's achievement at 100.
        Singleton<ControlManager>.Instance.stage.ClearLevel();
        Assert.Equal(100, Reported(1));
    }

    [Fact]
    public void ShopBuyIsAnsweredUnpaidAndGrantsNothing()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnShop");
        int coins = Coins();
        Assert.Equal("$0.01", Harness.Text("UIShopItem(Clone)/m_textPrice"));
        string said = Said(() => Harness.Tap("m_btnBuy"));
        // The purchase is declined, so neither the coins nor the FIRST_PURCHASE mission may
        // change.
        Assert.Contains("[IAP] InitiatePurchase coin_pack_1: PaymentDeclined", said);
        Assert.Equal(coins, Coins());
        Assert.Equal(0, MissionCount(MISSION_DETAIL_TYPE.FIRST_PURCHASE));
    }

    [Fact]
    public void ShopAdButtonGives300OnlyWhenAnAdRewards()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnShop");
        int coins = Coins();
        string said = Said(() => Harness.Tap("m_btnShowAd"));
        // With nothing loaded, the chain reaches Unity Ads, which is not ready, and no coins are
        // given.
        Assert.Contains("[UnityAds] IsReady rewardedVideo = False", said);
        Assert.Equal(coins, Coins());

        RewardBasedVideoAd.TestLoad();
        Harness.Tap("m_btnShowAd");
        Assert.Equal(coins + 300, Coins());
        // The count is 2 after the two taps, even though only the second one rewarded.
        Assert.Equal(2, Singleton<DataManager>.Instance.myInfo.GetMyInfoDataByType(MYINFO_TYPE.SHOW_REWARDAD).saveData.count);
    }

    [Fact]
    public void ResultPopupWithoutAnAdGoesHome()
    {
        StartFirstLevel();
        // Running 1 second lets the popup opened with 0.7 finish before the banner line is
        // checked.
        string opened = Said(() => { MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupStageFail>(0.7f); Engine.Run(1f); });
        Assert.Contains("[AdMob] Show banner test-banner-bottom", opened);
        string closed = Said(() => Harness.Tap("m_btnHome"));
        Assert.Contains("[AdMob] Hide banner test-banner-bottom", closed);
        Assert.NotNull(Harness.Find<UISceneLobby>());
        Assert.Null(Harness.Find<UIPopupStageFail>());
    }

    [Fact]
    public void PauseResumeAndSpentCoinsReachEachBackend()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        string said = Said(() => { Engine.Pause(true); Engine.Pause(false); Singleton<ControlManager>.Instance.common.AddCoin(-500); });
        // The pattern [\s\S]* crosses line breaks, which "." would not. The match requires the
        // deactivation line to come before the activation line.
        Assert.Matches(@"\[Toast\] traceDeactivation[\s\S]*\[Toast\] traceActivation", said);
        Assert.Matches(@"\[Flurry\] EndSession[\s\S]*\[Flurry\] StartSession", said);
        Assert.Contains("[GameAnalytics] SetEnabledManualSessionHandling False", said);
        // Spending is passed as -500 but reported to all three backends as a positive 500.
        Assert.Contains("[Toast] traceMoneyConsumption Coin 0 500", said);
        Assert.Contains("[GameAnalytics] NewResourceEvent Sink COIN 500 COIN COIN", said);
        Assert.Contains("[Flurry] LogEvent COIN USE {Coin: 500}", said);
    }

    [Fact]
    public void ShareRateAndMoreGamesHandTheirCallsOn()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        string said = Said(() => { Harness.Tap("m_btnLink"); Harness.Tap("m_btnRating"); Harness.Tap("m_btnMoreGame"); });
        // The share title is empty, and the contents are the store page address.
        Assert.Contains("Share Title :  \n Contents : https://play.google.com/store/apps/details?id=", said);
        Assert.DoesNotContain("[Android]", said);
        Assert.Contains("[Application] OpenURL market://details?id=", said);
        Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/dev?id=", said);
        // Each of the link and more-games missions counts the single tap once.
        Assert.Equal(1, MissionCount(MISSION_DETAIL_TYPE.VISIT_LINK));
        Assert.Equal(1, MissionCount(MISSION_DETAIL_TYPE.VISIT_MOREGAME));
    }

    [Fact]
    public void CloudLoadWithNothingSavedOrTwiceLeavesTheServicesWorking()
    {
        string dir = Harness.Boot();
        SignInFromSettings();
        int coins = Coins();
        Harness.Tap("m_btnLoad");
        Harness.Tap("m_btnYes");
        // Loading before anything is saved leaves the coins unchanged.
        Assert.Equal(coins, Coins());
        Harness.Tap("m_btnSave");
        Assert.True(File.Exists(Path.Combine(dir, "cloud", "savedata.data")));

        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnLoad");
        Harness.Tap("m_btnYes");
        // After a second load, the shop price is still filled.
        Assert.Equal("$0.01", Singleton<DataManager>.Instance.shop.GetShopItemDataByID("coin_pack_1").strPrice);
        string sent = Said(() => { Singleton<ControlManager>.Instance.ingamePVP.ChangeState(GPGS_RTM_STATE.MATCH_FIND); Engine.Run(2f); });
        // Exactly one STARTINFO send within the 2 seconds, not one per load.
        Assert.Single(Regex.Matches(sent, "SendMessageToAll reliable STARTINFO"));
    }

    [Fact]
    public void PurchaseGrantsByProductType()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnSpecialOffer");
        int coins = Coins();
        UnityPurchasing.TestPurchase("coin_pack_2");
        // Trace: coin_pack_2 adds 3300 coins and counts as the first purchase.
        Assert.Equal(coins + 3300, Coins());
        Assert.Equal(1, MissionCount(MISSION_DETAIL_TYPE.FIRST_PURCHASE));

        UnityPurchasing.TestPurchase("special_offer_1");
        // special_offer_1 adds 7500 on top; its buy count becomes 1 and its label shows 2
        // purchases left.
        Assert.Equal(coins + 3300 + 7500, Coins());
        Assert.Equal(1, Singleton<DataManager>.Instance.shop.GetShopItemDataByID("special_offer_1").saveData.buyCount);
        Assert.Equal("Purchases left 2", Harness.Text("m_arrayShopItem0/m_textPurchaseCount"));

        UnityPurchasing.TestPurchase("remove_ads");
        // remove_ads grants no coins and only sets the flag.
        Assert.Equal(coins + 3300 + 7500, Coins());
        Assert.True(Singleton<DataManager>.Instance.common.isRemoveAds);
    }

    [Fact]
    public void RemoveAdsStopsBannersAndInterstitialsAlsoAfterRestart()
    {
        string dir = Harness.Boot();
        Assert.Contains("[AdMob] Show banner test-banner-top", Said(() => AdManager.Instance.ShowTopBanner()));
        UnityPurchasing.TestPurchase("remove_ads");
        // The flag is read back from the same save folder.
        Harness.Restart(dir);
        InterstitialAd.TestLoad();
        int done = 0;
        string said = Said(() =>
        {
            AdManager.Instance.ShowTopBanner();
            AdManager.Instance.ShowBottomBanner();
            AdManager.Instance.ShowBicBanner();
            // No banner or interstitial may show, yet each of the three callbacks still runs, so
            // done reaches 3.
            for (int i = 0; i < 3; i++) AdManager.Instance.CheckInterstitial(() => done++);
        });
        Assert.DoesNotContain("[AdMob] Show", said);
        Assert.Equal(3, done);
    }

    [Fact]
    public void InterstitialShowsEveryThirdRequestOrAfter300SecondsAndEverySecondOnceLevel2_10IsCleared()
    {
        Harness.Boot();
        int done = 0;
        // Matching the trailing newline requires the line to end right after the ad name.
        Func<bool> shown = () => Said(() => AdManager.Instance.CheckInterstitial(() => done++)).Contains("[AdMob] Show interstitial test-interstitial\n");
        Assert.False(shown());
        Assert.False(shown());
        // The third request finds no interstitial loaded, so it asks for one instead of showing.
        Assert.Contains("[AdMob] LoadAd interstitial", Said(() => AdManager.Instance.CheckInterstitial(() => done++)));
        InterstitialAd.TestLoad();
        Assert.False(shown());
        Assert.False(shown());
        // Trace: requests 4 and 5 do not show, and request 6 does, once an ad is loaded.
        Assert.True(shown());
        // The callback runs on all six requests, whether an ad was shown or not.
        Assert.Equal(6, done);

        InterstitialAd.TestLoad();
        Assert.False(shown());
        Engine.Run(300f);
        // After 300 seconds, the next request shows without waiting for a third.
        Assert.True(shown());

        Singleton<DataManager>.Instance.stage.GetLevelData(2, 10).saveData.state = STAGE_STATE.CLEAR;
        InterstitialAd.TestLoad();
        Assert.False(shown());
        // With level 2-10 cleared, every second request shows.
        Assert.True(shown());

        bool faded = false;
        InterstitialAd.TestLoad();
        // The fade path shows the loaded interstitial and still calls its end action.
        Assert.Contains("[AdMob] Show interstitial test-interstitial\n", Said(() => { MonoSingleton<UIManager>.Instance.ShowAdFadeInOut(0.2f, null, () => faded = true); Engine.Run(1f); }));
        Assert.True(faded);
    }

    [Fact]
    public void RewardedAdsFallBackFromAdMobToAppLovinToUnityAds()
    {
        Harness.Boot();
        int rewarded = 0, failed = 0;
        // The bool passed in tells whether the show rewarded.
        AdManager.Instance.SetShowResultAction(ok => { if (ok) rewarded++; else failed++; });
        Func<string> show = () => Said(() => AdManager.Instance.ShowRewarded());

        AppLovin.TestLoad();
        Advertisement.TestLoad("rewardedVideo");
        string said = show();
        Assert.Contains("[AdMob] LoadAd rewarded", said);
        // First show: AdMob is not loaded, so a load is requested and AppLovin shows.
        Assert.Contains("[AppLovin] ShowRewardedInterstitial\n", said);
        said = show();
        Assert.Contains("[AppLovin] LoadRewardedInterstitial", said);
        // Second show: AppLovin is spent and reloading, so Unity Ads shows and finishes.
        Assert.Contains("[UnityAds] Show rewardedVideo: Finished", said);

        RewardBasedVideoAd.TestLoad();
        AppLovin.TestLoad();
        said = show();
        Assert.Contains("[AdMob] Show rewarded test-rewarded\n", said);
        Assert.DoesNotContain("[AppLovin] ShowRewardedInterstitial", said);
        // Third show: AdMob is loaded and is used first, so AppLovin is not asked; three rewards
        // so far.
        Assert.Equal(3, rewarded);

        // Fourth show: the AppLovin ad loaded above is used.
        Assert.Contains("[AppLovin] ShowRewardedInterstitial\n", show());
        show();
        Assert.Equal(4, rewarded);
        // Fifth show: nothing is loaded, so it fails, leaving 4 rewards and 1 failure.
        Assert.Equal(1, failed);
    }

    [Fact]
    public void ContinueAdButtonRevivesOnlyWhenAnAdRewards()
    {
        StartFirstLevel();
        // Waits long enough for the tutorial popup to open before closing it.
        Engine.Run(4f);
        Harness.Tap("UIPopupTutorial(Clone)/m_btnClose");
        DataManager.Ingame game = Singleton<DataManager>.Instance.ingame;
        for (int life = 0; life < 2; life++)
        {
            // Drags from y 1500 down 50 per step to 1000, holding the button on steps 0 to 9 and
            // releasing it on step 10.
            for (int s = 0; s <= 10; s++) { Engine.SetMouse(new Vector3(540, 1500 - 50 * s, 0f), s < 10); Engine.Frame(); }
            // Touching the ball to the deadline costs one life; two rounds leave 0.
            Program.Touch(game.listBallData[0].ballItem, Program.Named("deadline"), true);
            Engine.Run(3f);
        }
        Assert.Equal(0, game.life);
        string said = Said(() => Harness.Tap("m_btnRevivalAD"));
        Assert.Contains("[UnityAds] IsReady rewardedVideo = False", said);
        Assert.NotNull(Harness.Find<UIPopupContinue>());
        // With no ad loaded, the popup stays open and no revival is counted.
        Assert.Equal(0, game.revivalAdCount);

        AppLovin.TestLoad();
        Harness.Tap("m_btnRevivalAD");
        Assert.Null(Harness.Find<UIPopupContinue>());
        Assert.Equal(1, game.revivalAdCount);
        Assert.Equal(PVE_GAME_STATE.READY_SHOT, CommonData.m_pveState);
        // After the rewarded revival, play is back at READY_SHOT with a single ball.
        Assert.Single(game.listBallData);
    }

    [Fact]
    public void ReadyEquipmentAdButtonAddsTheItemOnlyWhenAnAdRewards()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        // Stops on the Ready scene without starting the level.
        Harness.Tap("m_btnClose");
        // The first equipment entry that is open.
        EquipmentData item = Array.Find(Singleton<DataManager>.Instance.equipment.arrayEquipmentData, e => e.isOpen);
        int count = item.saveData.itemCount;
        string said = Said(() => Harness.Tap("UIReadyEquipItem(Clone)/m_btnAD"));
        Assert.Contains("[UnityAds] IsReady rewardedVideo = False", said);
        Assert.Equal(count, item.saveData.itemCount);
        AppLovin.TestLoad();
        Harness.Tap("UIReadyEquipItem(Clone)/m_btnAD");
        Assert.Equal(count + 1, item.saveData.itemCount);
        // The count label follows the item count as "x" plus the number.
        Assert.Equal("x" + (count + 1), Harness.Text("UIReadyEquipItem(Clone)/m_textCount"));
    }
}

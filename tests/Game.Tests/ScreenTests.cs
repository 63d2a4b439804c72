/*
 * Checks the menu screens, namely missions, my info, constellations, guide and shop, through taps
 * on named UI objects and through direct calls on ControlManager parts. Results are read from
 * DataManager, from text dumped by Harness.Screen and from save data. Several tests keep the
 * directory from Harness.Boot and call Harness.Restart to show that a claim, a spent mineral or a
 * dismissed tutorial survives a reload.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    private static int Coin { get { return Singleton<DataManager>.Instance.common.coin; } }

    /// <summary>
    /// Keeps dump lines that start with "text " and contain the path part, and returns what follows
    /// the first " = "; for example "text a/m_textCount = x0" yields "x0".
    /// </summary>
    private static string[] Texts(string pathPart) { return Harness.Screen().Where(s => s.StartsWith("text ") && s.Contains(pathPart)).Select(s => s.Substring(s.IndexOf(" = ") + 3)).ToArray(); }

    /// <summary>
    /// LINQ First throws when no row has that name, so a missing mission fails the test there.
    /// </summary>
    private static UIMissionItem Row(string name) { return Engine.AllComponents<UIMissionItem>().First(r => r.m_textName.text == name); }

    private static MissionData Mission(MISSION_DETAIL_TYPE type) { return Singleton<DataManager>.Instance.mission.GetMissioinDataFromDetailType(type); }

    private static void OpenReady()
    {
        // Start followed by Play reaches the Ready scene.
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
    }

    [Fact]
    public void MissionRowClaimsADoneMissionOnceAndKeepsIt()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        // Opening My info and going back completes the visit mission, shown below as 1/1.
        Harness.Tap("m_btnMyinfo");
        Harness.Back();
        Harness.Tap("m_btnMission");
        // The first visit to missions shows a tutorial, which must be closed before the rows can
        // be used.
        Assert.Equal("Mission guide", Harness.Text("UIPopupTutorial(Clone)/m_textExplain"));
        Harness.Tap("m_btnClose");
        int coin = Coin;
        UIMissionItem row = Row("Visit My info");
        Assert.Equal("1/1", row.m_textCount.text);
        Assert.True(row.m_objRedSpot.activeSelf);

        // Claiming a mission that is not done pays nothing.
        Row("Break bricks").m_btnRecieve.onClick.Invoke();
        Assert.Equal(coin, Coin);
        // A double claim pays the 50 coins only once.
        row.m_btnRecieve.onClick.Invoke();
        row.m_btnRecieve.onClick.Invoke();
        Engine.Run(3f);
        Assert.Equal(coin + 50, Coin);
        Assert.False(row.m_objRedSpot.activeSelf);
        bool landed = false;
        UIMissionCoinEffect effect = Harness.Find<UISceneMission>().m_coinEffect;
        // Sending a small amount of 30 coins checks that the completion callback still fires.
        effect.SetOnComplete(() => landed = true);
        effect.SendCoin(Vector3.zero, 30);
        Engine.Run(3f);
        Assert.True(landed, "a small amount of coins lands too");

        Harness.Restart(dir);
        Harness.Tap("m_btnMission");
        // After the restart the tutorial is no longer shown, so the text lookup returns null.
        Assert.Null(Harness.Text("UIPopupTutorial(Clone)/m_textExplain"));
        Assert.Equal(MISSION_REWARD_STATE.REWARD_ALREADY, Mission(MISSION_DETAIL_TYPE.VISIT_MYPAGE).saveData.state);
        Assert.Equal((coin + 50).ToString(), Harness.Text("UITopPanel/m_TextCoin"));
    }

    [Fact]
    public void MissionClaimStates()
    {
        Harness.Boot();
        ControlManager.Mission control = Singleton<ControlManager>.Instance.mission;
        MissionData bricks = Mission(MISSION_DETAIL_TYPE.BREAK_BRICK);
        int coin = Coin;

        // 99 is not enough to claim; after adding 31 the claim succeeds and leaves 30 of the 130
        // counted, ready for the next claim.
        control.AddCount(MISSION_DETAIL_TYPE.BREAK_BRICK, 99);
        Assert.False(control.GetReward(bricks));
        control.AddCount(MISSION_DETAIL_TYPE.BREAK_BRICK, 31);
        Assert.True(Singleton<DataManager>.Instance.mission.m_isEnableReward);
        Assert.True(control.GetReward(bricks));
        Assert.Equal(30, bricks.saveData.count);
        Assert.Equal(MISSION_REWARD_STATE.READY, bricks.saveData.state);

        MissionData chapter = Singleton<DataManager>.Instance.mission.GetClearChapterMissioinDataFromChapterIndex(1);
        // Clearing the same chapter again does not make its reward claimable a second time.
        control.ClearChapter(1);
        Assert.True(control.GetReward(chapter));
        control.ClearChapter(1);
        Assert.Equal(MISSION_REWARD_STATE.REWARD_ALREADY, chapter.saveData.state);
        Assert.False(control.GetReward(chapter));
        Assert.Equal(coin + bricks.reward + chapter.reward, Coin);
        // Once both rewards are taken, no claimable mission remains.
        Assert.False(Singleton<DataManager>.Instance.mission.m_isEnableReward);
    }

    [Fact]
    public void MyInfoShowsItemsStatisticsAndConstellationsAndCountsTheVisit()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        // Restarting before the visit makes the play time recorded so far land between 0:00:01 and
        // 0:00:59, as the pattern below accepts.
        Harness.Restart(dir);
        Harness.Tap("m_btnMyinfo");
        // Every equipment entry shows a count of x0 on a new game.
        Assert.Equal(Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length, Texts("UIMyInfoItemsItems(Clone)/m_textCount").Count(t => t == "x0"));
        string[] stats = Texts("UIMyInfoMyInfoItems(Clone)/m_textInfo");
        Assert.Equal(Singleton<DataManager>.Instance.myInfo.m_arrayMyInfo.Length, stats.Length);
        Assert.Contains("Coins earned: 100", stats);
        Assert.Contains("Chapter 1 clear X", stats);
        Assert.Matches(@"^Play time: 0:00:(0[1-9]|[1-5]\d)$", stats.Single(s => s.StartsWith("Play time")));
        Assert.Equal(new[] { "0%", "0%", "0%" }, Texts("UIMyInfoConstellationItem(Clone)/m_textProgress"));
        // Opening My info makes the visit mission claimable.
        Assert.Equal(MISSION_REWARD_STATE.REWARD_ENABLE, Mission(MISSION_DETAIL_TYPE.VISIT_MYPAGE).saveData.state);
    }

    [Fact]
    public void ConstellationSpendsMineralsFromReadyAndKeepsTheStars()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        // Ten minerals are enough to reach 50% of the first constellation, shown below.
        Singleton<ControlManager>.Instance.common.AddMineral(10);
        OpenReady();
        Harness.Tap("m_btnConstellation");
        Assert.Equal("Constellation guide", Harness.Text("UIPopupTutorial(Clone)/m_textExplain"));
        Assert.Equal("Aries", Harness.Text("UISceneConstellation(Clone)/m_textTitle"));
        Assert.Equal("x10", Harness.Text("enableMineral/m_textMineralCount"));
        Harness.Tap("enableMineral/m_btnOK");
        Engine.Run(10f);
        Assert.Equal("Progress 50%", Harness.Text("UISceneConstellation(Clone)/m_textProgress"));
        Assert.Equal("2/3", Harness.Text("m_textStarCount"));
        Harness.Tap("completeAddMineral/m_btnOK");
        // The spend uses all ten minerals.
        Assert.Equal("0", Harness.Text("UISceneReady(Clone)/m_textMineralCount"));

        Harness.Restart(dir);
        OpenReady();
        Harness.Tap("m_btnConstellation");
        Assert.Null(Harness.Text("UIPopupTutorial(Clone)/m_textExplain"));
        Assert.Equal("Progress 50%", Harness.Text("UISceneConstellation(Clone)/m_textProgress"));
        // With no minerals left, the view shows the disabled-mineral panel instead.
        Assert.NotNull(Harness.Text("disableMineral/m_textExplain"));
        Harness.Tap("m_btnNext");
        Assert.Equal("Taurus", Harness.Text("UISceneConstellation(Clone)/m_textTitle"));
        Harness.Tap("m_btnPrev");
        Assert.Equal("Aries", Harness.Text("UISceneConstellation(Clone)/m_textTitle"));
    }

    [Fact]
    public void MineralsOpenStarsInOrderAndACompletedConstellationPaysItsOwnReward()
    {
        Harness.Boot();
        DataManager.Constellation data = Singleton<DataManager>.Instance.constellation;
        ConstellationStarData[] stars = data.lastConstellationData.arrayStarData;
        int coin = Coin;
        // Adds minerals and spends them at once on the current constellation.
        void Spend(int mineral)
        {
            Singleton<ControlManager>.Instance.common.AddMineral(mineral);
            Singleton<ControlManager>.Instance.constellation.OpenStar();
        }

        // Minerals fill stars in order: the first star opens and the leftover 1 sits on the
        // second.
        Spend(4);
        Assert.True(stars[0].saveData.isOpen);
        Assert.Equal(1, stars[1].saveData.mineral);
        Assert.False(stars[1].saveData.isOpen);
        // The next 4, plus the 1 already there, open the second star with nothing carried to the
        // third.
        Spend(4);
        Assert.True(stars[1].saveData.isOpen);
        Assert.Equal(0, stars[2].saveData.mineral);
        Assert.Equal(0, Singleton<DataManager>.Instance.common.mineral);

        // Nine more finish constellation 1 with 1 mineral left, move on to index 2 and pay
        // constellation 1's own reward.
        Spend(9);
        Assert.Equal(1, Singleton<DataManager>.Instance.common.mineral);
        Assert.True(data.GetDataByIndex(1).saveData.isOpen);
        Assert.Equal(2, data.lastConstellationData.index);
        Assert.Equal(coin + data.GetDataByIndex(1).reward, Coin);
    }

    [Fact]
    public void GuideListsItsRowsAndPaysTheRewardOnce()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        OpenReady();
        Harness.Tap("m_btnClose");
        Harness.Tap("m_btnGuide");
        // The guide shows one row for each entry in the guide table.
        Assert.Equal(Singleton<DataManager>.Instance.guide.tableGuideDatas.Length, Texts("UIGuideGameElementsItem(Clone)/m_textTitle").Length);
        Assert.NotNull(Harness.Text("UIGuideContactScrollItem(Clone)/m_textEmail"));
        int coin = Coin;
        Button reward = Harness.Find<UIGuideRewardScrollItem>().m_btnGetReward;
        reward.onClick.Invoke();
        // A second tap pays nothing; 700 coins are added once.
        reward.onClick.Invoke();
        Harness.Back();
        Harness.Tap("m_btnGuide");
        Assert.Equal(coin + 700, Coin);
        Assert.False(Harness.HasButton("m_btnGetReward"));

        Harness.Restart(dir);
        Harness.Tap("m_btnOption");
        // The guide also opens from the options screen after a restart, still without the reward
        // button.
        Harness.Tap("m_btnGameguide");
        Assert.NotNull(Harness.Text("UISceneGuide(Clone)/m_textTitle"));
        Assert.False(Harness.HasButton("m_btnGetReward"));
        Assert.Equal((coin + 700).ToString(), Harness.Text("UITopPanel/m_TextCoin"));
    }

    [Fact]
    public void ShopsListTheirPacksAndHandOnTheProductId()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        // Purchases are only visible as console output, so it is redirected here and restored in
        // finally even when an assertion fails.
        TextWriter console = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            Harness.Tap("m_btnShop");
            // Empty coin texts are dropped so that only the packs that show a coin amount are
            // compared.
            Assert.Equal(new[] { "1,000", "3,300", "5,750", "14,400", "39,000" }, Texts("UIShopItem(Clone)/m_textCoin").Where(t => t != "").ToArray());
            Assert.Contains("Remove Ads", Texts("UIShopItem(Clone)/m_textRemoveAD"));
            Harness.Tap("m_btnShowAd");
            Harness.Tap("m_BtnSpecial");
            Assert.Equal(3, Texts("m_textPurchaseCount").Count(t => t == "Purchases left 3"));
            // Buying the third special pack passes its product id to the purchase call.
            Harness.Tap("m_arrayShopItem2/m_btnBuy");
            Harness.Back();
        }
        finally { System.Console.SetOut(console); }
        Assert.Contains("InitiatePurchase special_offer_3", output.ToString());
        Assert.Equal("1100", Harness.Text("UITopPanel/m_TextCoin"));
        Assert.NotNull(Harness.Text("UISceneShop(Clone)/m_textSpecialOffer"));
        // Visiting the shop makes its mission claimable.
        Assert.Equal(MISSION_REWARD_STATE.REWARD_ENABLE, Mission(MISSION_DETAIL_TYPE.VISIT_SHOP).saveData.state);
    }
}

/*
 * Drives the game's player-versus-player mode end to end: each test boots, clears enough levels
 * for the PVP button to work, taps into a match, and then plays the other participant by feeding
 * text messages such as STARTINFO, BLOCK, LIFE, CLEAR, FAIL, RESULT and RETRY into GPGSManager.
 * Outgoing traffic is checked by sending Console output into a StringWriter once the Ready scene
 * is reached and searching it for the logged send lines. RunUntil advances frames until a state is
 * reached. Assertions read shared state from DataManager, CommonData and the save data, sometimes
 * after Harness.Restart to prove it was persisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

/// <summary>PVP over the room stand-in: this player is p_1, the other side (p_2) is played by handing the game its messages.</summary>
public class PvpTests : IDisposable
{
    /// <summary>
    /// Captured when the test instance is built, before ToReady redirects the console, so Dispose
    /// puts back the writer that was there originally.
    /// </summary>
    private TextWriter console = Console.Out;
    /// <summary>
    /// xUnit builds a fresh instance for each test, so every test starts with an empty buffer.
    /// Boot-time output never lands here because the redirect happens only at the end of ToReady.
    /// </summary>
    private StringWriter printed = new StringWriter();

    public void Dispose() { Console.SetOut(console); }

    private static DataManager.IngamePVP Pvp { get { return Singleton<DataManager>.Instance.ingamePVP; } }

    /// <summary>Boots, clears the first levels through the game's own ClearLevel and save, then Lobby -> Chapter -> Ready.</summary>
    private string ToReady(int clearLevels)
    {
        // The returned directory is what Harness.Restart needs later to reload the saved game.
        string dir = Harness.Boot();
        // With clearLevels 0 the loop body never runs. With 5 it clears levels 1 to 5 of chapter
        // 1, which is the count the tutorial test shows the PVP button requires.
        for (int l = 1; l <= clearLevels; l++)
        {
            CommonData.SetSelectChapter(1);
            CommonData.SetSelectLevel(l);
            Singleton<ControlManager>.Instance.stage.ClearLevel();
        }
        // Saving before the taps makes the cleared levels part of the data that a later restart
        // reads back.
        Singleton<SaveDataManager>.Instance.SaveData();
        // Three taps in this order lead from the first screen to the Ready scene.
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        // Output is captured only from here on, so Sent and the CreateQuickGame checks see match
        // traffic and not boot logs.
        Console.SetOut(printed);
        return dir;
    }

    /// <summary>From Ready to the first serve of a match on map 1 (the host's draw is replaced by the other's start info).</summary>
    private string ToFirstServe()
    {
        string dir = ToReady(5);
        Harness.Tap("m_btnPvp");
        // The other side's start info is handed over only once the host is waiting for it.
        RunUntil(() => Pvp.state == GPGS_RTM_STATE.START_INFO_WAIT);
        // The last field picks the map: 1 here sets map 1, while -1 (as in the host test) leaves
        // the host's drawn map in place.
        Other("STARTINFO/KR/1");
        // The wait also covers the start countdown, which the play test shows as START_COUNT
        // before PLAY_FIRST.
        RunUntil(() => CommonData.m_pvpState == PVP_GAME_STATE.PLAY_FIRST);
        return dir;
    }

    private static void Other(string message)
    {
        // Uses the Google Play Games listener signature: reliable flag, sender id "p_2" and the
        // message as UTF-8 bytes.
        GPGSManager.Instance.OnRealTimeMessageReceived(true, "p_2", Encoding.UTF8.GetBytes(message));
        // One frame runs so the game reacts before the caller asserts.
        Engine.Frame();
    }

    /// <summary>The room reports through one of GPGSManager's events, as its listener calls do.</summary>
    private static void Room(string name, params object[] args)
    {
        ((Delegate)typeof(GPGSManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GPGSManager.Instance)).DynamicInvoke(args);
    }

    private static void RunUntil(Func<bool> done)
    {
        // Caps the wait at 1200 frames, and the assert that follows fails the test instead of
        // letting it hang when the state is never reached.
        for (int i = 0; i < 1200 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    /// <summary>
    /// Searches everything printed since the redirect, so this is true if the message was sent at
    /// any earlier point, not only most recently.
    /// </summary>
    private bool Sent(string message) { return printed.ToString().Contains("SendMessageToAll reliable " + message); }

    private static void Serve()
    {
        // A press at (540, 600) followed a frame later by a release at (600, 400) serves the ball;
        // the play test shows the state moving to PLAY after this.
        Engine.SetMouse(new Vector3(540f, 600f, 0f), true);
        Engine.Frame();
        Engine.SetMouse(new Vector3(600f, 400f, 0f), false);
        Engine.Frame();
    }

    /// <summary>The first shown block takes one ball contact.</summary>
    private static void HitBlock()
    {
        // Harness.Find returns the first ball and the first block found, so repeated calls keep
        // working through the remaining blocks.
        Program.Touch(Harness.Find<GameBallItem>(), Harness.Find<GameBlockItem>(), false);
    }

    /// <summary>The ball touches the deadline, a wall of the scene (here a bare collider on that layer).</summary>
    private static void LoseBall()
    {
        Program.Touch(Harness.Find<GameBallItem>(), Program.Named("deadline"), false);
        // Returns only after the death effect has finished, so the next Serve starts from a
        // playable state.
        RunUntil(() => CommonData.m_pvpState != PVP_GAME_STATE.DEAD_EFFECT);
    }

    /// <summary>
    /// Unity names instantiated prefabs with a "(Clone)" suffix, so the popup is addressed by that
    /// name.
    /// </summary>
    private static string Shown(string popup, string text) { return Harness.Text(popup + "(Clone)/" + text); }

    [Fact]
    public void BeforeLevelFiveThePvpButtonOnlyShowsTheTutorial()
    {
        ToReady(0);
        Harness.Tap("m_btnPvp");
        Assert.Equal("Multiplay opens after level 5", Shown("UIPopupTutorial", "m_textExplain"));
        Assert.Equal(GPGS_RTM_STATE.LEAVE_ROOM, Pvp.state);
        // No match is requested at all while the tutorial is shown.
        Assert.DoesNotContain("CreateQuickGame", printed.ToString());
        Assert.NotNull(Harness.Find<UISceneReady>());
    }

    [Fact]
    public void TheHostFindsAMatchSendsItsMapAndWaitsForTheOthersStartInfo()
    {
        ToReady(5);
        Harness.Tap("m_btnPvp");
        Engine.Run(1f);
        Assert.Contains("CreateQuickGame", printed.ToString());
        Assert.Null(Harness.Find<UIPopupLoading>());
        Assert.Equal(GPGS_RTM_STATE.START_INFO_WAIT, Pvp.state);
        Assert.True(Pvp.isHost);
        Assert.InRange(Pvp.mapIndex, 1, 3);
        // The host's start info has an empty flag field followed by the map it drew.
        Assert.True(Sent("STARTINFO//" + Pvp.mapIndex));
        Assert.NotNull(Harness.Find<UISceneReady>());

        int map = Pvp.mapIndex;
        // Map -1 from the other side leaves the host's map unchanged, as the next assertions show.
        Other("STARTINFO/KR/-1");
        Assert.Equal(GPGS_RTM_STATE.PLAY, Pvp.state);
        Assert.Equal(map, Pvp.mapIndex);
        Assert.Equal("KR", Pvp.otherFlag);
        Assert.NotNull(Harness.Find<UISceneInGame>());
    }

    [Fact]
    public void PlayShowsBothSidesAndTradesBlocksAndLives()
    {
        ToReady(5);
        Harness.Tap("m_btnPvp");
        RunUntil(() => Pvp.state == GPGS_RTM_STATE.START_INFO_WAIT);
        Other("STARTINFO/KR/2");
        RunUntil(() => CommonData.m_pvpState == PVP_GAME_STATE.START_COUNT);
        Assert.NotNull(Harness.Find<UIPopupPvpStartCount>());
        RunUntil(() => CommonData.m_pvpState == PVP_GAME_STATE.PLAY_FIRST);
        Assert.Null(Harness.Find<UIPopupPvpStartCount>());
        Assert.Equal(11f, Singleton<DataManager>.Instance.ingame.mapWidth);
        int blocks = Pvp.listOtherBlock.Count;
        // At the start both sides show the same block count, taken from the other side's block
        // list.
        Assert.Equal(new[] { "Player", "Opponent", blocks.ToString(), blocks.ToString() },
            new[] { "m_textMyName", "m_textOtherName", "m_textMyBlockCount", "m_textOtherBlockCount" }.Select(t => Harness.Text("m_objUI/" + t)));
        Assert.Equal(blocks, Engine.AllComponents<UIPvpMiniMapBlock>().Count);
        // The starting life count is announced as LIFE/1; LosingTheLastLife shows LIFE/0 after the
        // first lost ball.
        Assert.True(Sent("LIFE/1"));

        Serve();
        Assert.Equal(PVP_GAME_STATE.PLAY, CommonData.m_pvpState);
        HitBlock();
        Assert.Matches(@"BLOCK/\d+/\d+/\d+", printed.ToString());
        // Applying the BALL_SIZE_UP drop makes the next touch hit neighbouring tiles too.
        MonoSingleton<BrickGameManager>.Instance.GetGameManager().m_itemMananger.ApplyDropItem(Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.BALL_SIZE_UP));
        // Touches the block at tile (5, 2); the assertion expects the surviving neighbours (6, 2)
        // and (5, 3) to be sent, each with HP 1.
        Program.Touch(Harness.Find<GameBallItem>(), ((GameBlockData)Singleton<DataManager>.Instance.ingame.arrayTileData[5, 2]).blockItem, false);
        Assert.True(Sent("BLOCK/6/2/1") && Sent("BLOCK/5/3/1"), "a big ball's surviving neighbours are sent with their own place and HP");

        // A BLOCK message from the other side with HP 0 removes one block from their count and one
        // block from the minimap.
        Other("BLOCK/0/2/0");
        // LIFE/0 from the other side hides every one of their life markers.
        Other("LIFE/0");
        Assert.Equal((blocks - 1).ToString(), Harness.Text("m_objUI/m_textOtherBlockCount"));
        Assert.Equal(blocks - 1, Engine.AllComponents<UIPvpMiniMapBlock>().Count);
        Assert.DoesNotContain(Harness.Find<UIPvpGame>().m_arrayObjOtherLife, o => o.activeSelf);
    }

    [Fact]
    public void ClearingFirstWinsAndTheRewardAndWinAreSaved()
    {
        string dir = ToFirstServe();
        int coin = Singleton<DataManager>.Instance.common.coin;
        Serve();
        // Hits blocks until the state leaves PLAY, which happens on a clear, with 200 hits as the
        // upper limit.
        for (int i = 0; i < 200 && CommonData.m_pvpState == PVP_GAME_STATE.PLAY; i++) HitBlock();
        Assert.Matches(@"CLEAR/\d", printed.ToString());

        // A clear time of 100000 is slower than this player's, so this side wins and tells the
        // other RESULT/LOSE.
        Other("CLEAR/100000");
        RunUntil(() => Harness.Find<UIPopupPvpWin>() != null);
        Assert.True(Sent("RESULT/LOSE"));
        Assert.Equal("100", Shown("UIPopupPvpWin", "m_textRewardCount"));
        // Reloading from the save directory proves both the 100-coin reward and the win count were
        // written.
        Harness.Restart(dir);
        Assert.Equal(coin + 100, Singleton<DataManager>.Instance.common.coin);
        Assert.Equal(1, Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData.win);
    }

    [Fact]
    public void RetryStartsAgainWhenBothWantItAndBackLeavesTheRoom()
    {
        ToFirstServe();
        // FAIL from the other side ends the round as a win here; three seconds let the win popup
        // appear.
        Other("FAIL/3");
        Engine.Run(3f);
        Harness.Tap("m_btnRetry");
        Assert.True(Sent("RETRY"));
        // A one-sided retry only sends RETRY; the popup stays until the other side asks as well.
        Assert.NotNull(Harness.Find<UIPopupPvpWin>());

        // Once both sides want a retry, the match goes back to waiting for start info.
        Other("RETRY");
        Assert.Equal(GPGS_RTM_STATE.START_INFO_WAIT, Pvp.state);
        Other("STARTINFO/KR/-1");
        RunUntil(() => CommonData.m_pvpState == PVP_GAME_STATE.PLAY_FIRST);
        Assert.Null(Harness.Find<UIPopupPvpWin>());
        Assert.Equal(GAME_RESULT.NONE, Pvp.result);

        Other("FAIL/3");
        Engine.Run(3f);
        Harness.Tap("m_btnBack");
        Assert.Contains("[GPGS] LeaveRoom" + Environment.NewLine, printed.ToString());
        Assert.NotNull(Harness.Find<UISceneReady>());
        // Two wins are saved, one for each FAIL received.
        Assert.Equal(2, Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData.win);
    }

    [Fact]
    public void TheFirstParticipantHostsTheOtherTakesTheHostsMap()
    {
        ToReady(5);
        Harness.Tap("m_btnPvp");
        RunUntil(() => Pvp.state == GPGS_RTM_STATE.START_INFO_WAIT);
        Assert.True(Pvp.isHost);

        // A participant list with the other side first makes the other side host once the connect
        // result is raised again.
        Room("eventGetParticipant", new List<Participant> { Pvp.otherParticipant, Pvp.myParticipant }, Pvp.myParticipant);
        Room("eventConnectResult", true);
        Assert.False(Pvp.isHost);
        // A non-host sends map -1 and then takes the host's map from the host's reply.
        Assert.True(Sent("STARTINFO//-1"));
        Assert.Equal(GPGS_RTM_STATE.START_INFO_WAIT, Pvp.state);
        Other("STARTINFO/KR/2");
        Assert.Equal(2, Pvp.mapIndex);
        Assert.Equal(GPGS_RTM_STATE.PLAY, Pvp.state);
    }

    /// <summary>The host compares its clear time with the other's: a slower clear, or the other clearing while it still plays, loses.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheHostLosesToAFasterOrEarlierClear(bool iClear)
    {
        ToFirstServe();
        Serve();
        // With iClear false the loop never runs, so the other's clear arrives while this player is
        // still playing.
        for (int i = 0; iClear && i < 200 && CommonData.m_pvpState == PVP_GAME_STATE.PLAY; i++) HitBlock();
        // A clear time of 0.01 is faster than any clear this player can make.
        Other("CLEAR/0.01");
        RunUntil(() => Harness.Find<UIPopupPvpLose>() != null);
        Assert.True(Sent("RESULT/WIN"));
        Assert.Equal(1, Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData.lose);
    }

    /// <summary>A lost life is sent; on the last one the host decides at once, the other side sends FAIL and waits for the host.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LosingTheLastLife(bool host)
    {
        ToFirstServe();
        if (!host)
        {
            // Turns this player into the non-host, then replays the host's start info for map 1.
            Room("eventGetParticipant", new List<Participant> { Pvp.otherParticipant, Pvp.myParticipant }, Pvp.myParticipant);
            Room("eventConnectResult", true);
            Other("STARTINFO/KR/1");
            RunUntil(() => CommonData.m_pvpState == PVP_GAME_STATE.PLAY_FIRST);
        }
        Serve();
        LoseBall();
        Assert.True(Sent("LIFE/0"));
        Serve();
        LoseBall();
        // The host ends the match at once, telling the other RESULT/WIN; the non-host instead
        // sends FAIL and has no result yet.
        Assert.Equal(host, Sent("RESULT/WIN"));
        Assert.Equal(!host, Sent("FAIL/"));
        if (!host)
        {
            Assert.Equal(GAME_RESULT.NONE, Pvp.result);
            // Plays the host's verdict back to the non-host, which then settles its own result.
            Other("RESULT/WIN");
        }
        RunUntil(() => Harness.Find<UIPopupPvpLose>() != null || Harness.Find<UIPopupPvpWin>() != null);
        Assert.Equal(host ? GAME_RESULT.FAIL : GAME_RESULT.CLEAR, Pvp.result);
    }

    /// <summary>A win pays 100 when this player broke at least twice the blocks the other broke, else 50.</summary>
    [Theory]
    [InlineData(2, 1, 100)]
    [InlineData(1, 1, 50)]
    public void TheRewardDependsOnBlocksBrokenAgainstTheOthers(int mine, int theirs, int reward)
    {
        ToFirstServe();
        int coin = Singleton<DataManager>.Instance.common.coin;
        Serve();
        // Hits until this player's broken-block count reaches mine, with at most 50 hits.
        for (int i = 0; i < 50 && Singleton<DataManager>.Instance.ingame.breakBlock < mine; i++) HitBlock();
        // Each BLOCK message with HP 0 counts as one block the other side broke: x runs from 0 to
        // theirs - 1.
        for (int x = 0; x < theirs; x++) Other("BLOCK/" + x + "/2/0");
        // Worked examples: 2 against 1 meets twice the other's count and pays 100; 1 against 1
        // pays 50.
        Other("FAIL/3");
        Assert.Equal(reward, Pvp.reward);
        Assert.Equal(coin + reward, Singleton<DataManager>.Instance.common.coin);
    }

    [Fact]
    public void ThePeerLeavingMidGameIsAWin()
    {
        ToFirstServe();
        // A peer disconnect mid-game leaves the room and counts as a win.
        GPGSManager.Instance.OnPeersDisconnected(new[] { "p_2" });
        Assert.Contains("[GPGS] LeaveRoom" + Environment.NewLine, printed.ToString());
        Assert.Equal(GAME_RESULT.CLEAR, Pvp.result);
        RunUntil(() => Harness.Find<UIPopupPvpWin>() != null);
    }

    [Fact]
    public void HomeInThePauseLeavesTheRoomWithoutAResult()
    {
        ToFirstServe();
        Harness.Tap("m_btnPause");
        // Going home from the pause menu leaves without setting any result.
        Harness.Tap("m_btnMenu");
        Assert.Contains("[GPGS] LeaveRoom" + Environment.NewLine, printed.ToString());
        Assert.NotNull(Harness.Find<UISceneLobby>());
        Assert.Equal(GAME_RESULT.NONE, Pvp.result);
    }

    [Fact]
    public void ThePeerLeavingAfterMyRetryKeepsTheResultAndFindsANewMatch()
    {
        ToFirstServe();
        // A clear from the other side while this player is still playing is a loss.
        Other("CLEAR/5");
        Engine.Run(3f);
        Harness.Tap("m_btnRetry");
        // The peer leaving after this player's retry keeps the earlier FAIL, adds no win, and
        // starts a fresh search.
        GPGSManager.Instance.OnPeersDisconnected(new[] { "p_2" });
        Assert.Equal(GAME_RESULT.FAIL, Pvp.result);
        Assert.Equal(0, Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData.win);
        RunUntil(() => Pvp.state == GPGS_RTM_STATE.START_INFO_WAIT);
        // Splitting by the text and subtracting one counts its occurrences: one search at the
        // start and one after the peer left.
        Assert.Equal(2, printed.ToString().Split("CreateQuickGame").Length - 1);
    }
}

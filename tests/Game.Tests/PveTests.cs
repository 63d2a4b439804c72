/*
 * Plays real levels through the host loop: Start boots, goes through Lobby, Chapter and Ready,
 * forces the chapter and level, and taps Start. After that, Launch and Drag feed pointer frames,
 * while Touch reports collisions between two objects through Program, so each hit is set up by
 * hand instead of by physics. The static accessors read live singletons and the level's tile grid
 * on every call, because each boot replaces them. Tests that start more than one level simply boot
 * again, since every Start begins from a fresh folder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PveTests
{
    /// <summary>
    /// These are properties, not cached fields, because Harness clears the singleton statics on
    /// every boot.
    /// </summary>
    private static DataManager.Ingame Game { get { return Singleton<DataManager>.Instance.ingame; } }
    private static DataManager.IngameItem Items { get { return Singleton<DataManager>.Instance.ingameItem; } }
    private static GamePVEManager Pve { get { return MonoSingleton<BrickGameManager>.Instance.m_pveManager; } }
    private static GameBallItem Ball { get { return Game.listBallData[0].ballItem; } }
    private static GameBarItem Bar { get { return Harness.Find<GameBarItem>(); } }
    private static PVE_GAME_STATE State { get { return CommonData.m_pveState; } }

    /// <summary>Boots and goes Lobby -> Chapter -> Ready, closing the daily bonus and the equipment guide.</summary>
    private static string ToReady()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        // The Ready screen gets a second before its equipment guide is closed.
        Engine.Run(1f);
        Harness.Tap("m_btnClose");
        return dir;
    }

    /// <summary>From Ready, selects the level as Main does, taps Start and closes the first-stage guide.</summary>
    private static string Start(int level, int chapter = 1)
    {
        string dir = ToReady();
        // Chapter and level are set directly, so any level can start without going through the
        // chapter screen.
        CommonData.SetSelectChapter(chapter);
        CommonData.SetSelectLevel(level);
        Harness.Tap("UISceneReady(Clone)/m_btnStart");
        // Four seconds covers the goals popup, which is gone by then, and brings up the
        // first-stage guide.
        Engine.Run(4f);
        Harness.Tap("UIPopupTutorial(Clone)/m_btnClose");
        return dir;
    }

    /// <summary>Presses at (x1, y1) screen pixels, moves to (x2, y2) and releases, as the host's drag does.</summary>
    private static void Drag(float x1, float y1, float x2, float y2, bool release = true)
    {
        // The pointer is held for eleven frames, at s/10 of the way for s from 0 to 10. Launch,
        // for example, moves it 50 pixels per frame.
        for (int s = 0; s <= 10; s++)
        {
            Engine.SetMouse(new Vector3(x1 + (x2 - x1) * s / 10, y1 + (y2 - y1) * s / 10, 0f), true);
            Engine.Frame();
        }
        // Without a release the button stays down, so a test can check the aiming state before
        // letting go.
        if (!release) return;
        Engine.SetMouse(new Vector3(x2, y2, 0f), false);
        Engine.Frame();
    }

    /// <summary>
    /// A 500-pixel pull straight up from the lower middle, which launches the ball vertically.
    /// </summary>
    private static void Launch() { Drag(540, 1500, 540, 1000); }

    /// <summary>Every ball reaches the deadline, then the dead state's effects run out.</summary>
    private static void LoseTheBalls()
    {
        Component deadline = Deadline();
        while (Game.listBallData.Count > 0) Touch(Game.listBallData[0].ballItem, deadline);
        // Three seconds let the state after the loss settle, either back to READY_SHOT or into the
        // continue popup.
        Engine.Run(3f);
    }

    /// <summary>The item falls from the middle and the bar catches it.</summary>
    private static void Catch(ITEM_TYPE type)
    {
        Pve.m_dropManager.DropItem(Vector3.zero, type);
        // The touch counts as a trigger, and the frame after it lets the effect apply.
        Touch(Item(type).item, Bar, true);
        Engine.Frame();
    }

    private static GameDropItemData Item(ITEM_TYPE type) { return Singleton<DataManager>.Instance.item.GetDropItemByType(type); }

    private static void Touch(Component a, Component b, bool trigger = false) { Program.Touch(a, b, trigger); }

    /// <summary>The scene's deadline under the bar.</summary>
    private static Component Deadline() { return Program.Named("deadline"); }

    /// <summary>
    /// A broken block leaves a null tile, so these casts are only valid on tiles still standing.
    /// </summary>
    private static GameBlockItem Block(int x, int y) { return (GameBlockItem)((GameBlockData)Game.arrayTileData[x, y]).blockItem; }
    private static int HP(int x, int y) { return ((GameBlockData)Game.arrayTileData[x, y]).currentHP; }

    [Fact]
    public void StartShowsTheGoalsThenHoldsTheBallOnTheBar()
    {
        ToReady();
        Harness.Find<UISceneReady>().m_btnStart.onClick.Invoke();
        Engine.Frame();
        // The goals popup lists 18 targets for level 1 before play starts.
        Assert.Equal("x18", Harness.Text("UITargetItem(Clone)/m_textCount"));
        Assert.Equal("0/18", Harness.Text("m_objUI/m_textNumMission1"));
        Assert.Equal("1", Harness.Text("m_objUI/m_textLevelValue"));

        Engine.Run(4f);
        Assert.Null(Harness.Find<UIPopupTarget>());
        // Rows are laid 0.4 apart going down; for example, row 3 sits at y -1.2.
        Assert.All(Game.listBlockData, b => Assert.Equal(b.y * -0.4f, b.blockItem.transform.localPosition.y, 3));
        Assert.Equal("01_yellow1", Block(0, 3).m_spriteBrick.sprite.name);
        Assert.Equal(PVE_GAME_STATE.CHECK_TUTORIAL, State);
        Harness.Tap("UIPopupTutorial(Clone)/m_btnClose");
        // Closing the guide marks the first-stage tutorial as clear and moves the game from
        // CHECK_TUTORIAL to READY_SHOT, with the ball parented to the bar.
        Assert.Equal(PVE_GAME_STATE.READY_SHOT, State);
        Assert.Same(Bar.transform, Ball.transform.parent);
        Assert.True(Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_FIRST_STAGE));
    }

    [Fact]
    public void DragAimsAndReleaseLaunchesWithTheEquippedItem()
    {
        Start(1);
        // The equipment at index 2 is bought and selected here, so launching with it yields 4
        // balls and spends the one owned copy.
        EquipmentData triple = Singleton<DataManager>.Instance.equipment.arrayEquipmentData[2];
        Singleton<ControlManager>.Instance.equipment.BuyEquipmentItem(triple);
        Singleton<ControlManager>.Instance.equipment.SetSelectItem(triple);

        // While the pointer is still held, the sideways pull only moves the bar and aims; the
        // state stays READY_SHOT.
        Drag(540, 1500, 800, 1000, false);
        Assert.Equal(PVE_GAME_STATE.READY_SHOT, State);
        Assert.True(Bar.transform.position.x > 1f);
        Engine.SetMouse(new Vector3(800, 1000, 0f), false);
        Engine.Frame();

        Assert.Equal(PVE_GAME_STATE.PLAY, State);
        // The aim comes from the 260-pixel sideways pull scaled by 10/1920 against 1 upward,
        // normalized and multiplied by the speed of 5. Trace: (1.354, 1) normalizes to about
        // (0.804, 0.594), which gives a velocity of about (4.02, 2.97).
        Vector2 aim = new Vector2(260f * 10f / 1920f, 1f).normalized * 5f;
        Assert.Equal(aim.x, Game.listBallData[0].ballItem.rigi2d.velocity.x, 3);
        Assert.Equal(aim.y, Game.listBallData[0].ballItem.rigi2d.velocity.y, 3);
        Assert.Equal(4, Game.listBallData.Count);
        Assert.Equal(0, triple.saveData.itemCount);

        float barX = Bar.transform.position.x;
        // After launch the same drag moves the bar; pulling 500 pixels left must shift it more
        // than one unit.
        Drag(800, 1000, 300, 1000);
        Assert.True(Bar.transform.position.x < barX - 1f);
    }

    [Fact]
    public void ABallHitLowersTheBlockAndTheLastHitBreaksIt()
    {
        // Chapter 2 level 1 has blocks with 2 HP, which lets the test check a partial hit.
        Start(1, 2);
        Launch();
        GameBlockData data = Game.listBlockData.First(b => b.maxHP == 2);
        var block = (GameBlockItem)data.blockItem;
        Sprite whole = block.m_spriteBrick.sprite;
        int missions = Singleton<DataManager>.Instance.ingame.maxBreakBlock;

        Touch(Ball, block);
        Engine.Run(0.1f);
        Assert.Equal(1, data.currentHP);
        Assert.NotEqual(whole.name, block.m_spriteBrick.sprite.name);
        // The launch speed of 5 has become 5.03 after the one hit.
        Assert.Equal(5.03f, Game.listBallData[0].speed, 3);

        Touch(Ball, block);
        Assert.False(block.gameObject.activeSelf);
        Assert.Null(Game.arrayTileData[data.x, data.y]);
        // The first hit scored nothing, so the score now equals this block's points alone.
        Assert.Equal(data.point, Game.score);
        Assert.Equal("1/" + missions, Harness.Text("m_objUI/m_textNumMission1"));
    }

    [Fact]
    public void TheBarAimsTheBallByWhereItHitsAndAMagnetHoldsItUntilRelease()
    {
        Start(1);
        Launch();
        // The ball is placed a quarter of the bar's width right of centre. That offset of 0.25
        // times 3 against 1 upward gives the direction (0.75, 1), which normalizes to (0.6, 0.8).
        Ball.transform.position = Bar.transform.position + new Vector3(Bar.m_boxCollider2D.bounds.size.x / 4f, 0.3f, 0f);
        Touch(Ball, Bar, true);
        Vector2 aim = new Vector2(0.25f * 3f, 1f).normalized;
        Assert.Equal(aim.x, Ball.rigi2d.velocity.normalized.x, 3);
        Assert.Equal(aim.y, Ball.rigi2d.velocity.normalized.y, 3);

        Pve.m_itemMananger.ApplyDropItem(Item(ITEM_TYPE.BAR_MAGNET));
        // With the magnet on, touching the bar parents the ball to it instead of bouncing it.
        Touch(Ball, Bar, true);
        Assert.Same(Bar.transform, Ball.transform.parent);
        // Releasing re-launches the ball in the same bar-hit direction, now multiplied by the
        // ball's current speed.
        Drag(540, 1500, 540, 1400);
        Assert.Equal(aim.x * Game.listBallData[0].speed, Ball.rigi2d.velocity.x, 3);
        Assert.Equal(aim.y * Game.listBallData[0].speed, Ball.rigi2d.velocity.y, 3);
    }

    [Fact]
    public void TheAutoItemMovesTheBarUnderTheLowestBallAndShowsItsTime()
    {
        Start(1);
        Launch();
        Catch(ITEM_TYPE.AUTO);
        Assert.True(Harness.Find<UIAutoIcon>().m_objRoot.activeSelf);
        // The ball is stopped at x 2.5, so only the auto item can explain the bar's move past x 1.
        Ball.rigi2d.velocity = Vector2.zero;
        Ball.transform.position = new Vector3(2.5f, -3f, 0f);
        Engine.Run(0.5f);
        Assert.True(Bar.transform.position.x > 1f, Bar.transform.position.x.ToString());
        Assert.Equal("9", Harness.Find<UIAutoIcon>().m_textTime.text);
    }

    [Fact]
    public void TheLightningBallStrikesABlockWithinTwo()
    {
        Start(1);
        Launch();
        Ball.rigi2d.velocity = Vector2.zero;
        // The ball is parked 1.9 below block (4,3) and stopped, so the strike picks a block within
        // range.
        Ball.transform.position = Block(4, 3).transform.position + new Vector3(0f, -1.9f, 0f);
        Pve.m_itemMananger.ApplyDropItem(Item(ITEM_TYPE.BALL_LIGHTNING));
        Engine.Run(0.5f);
        LightningPoint strike = Harness.Find<LightningPoint>();
        // Exactly one block must carry the "lightningattack" tag, and the strike point sits on
        // that block.
        GameBlockData target = Game.listBlockData.Single(b => b.blockItem.tag == "lightningattack");
        Assert.Equal((Vector2)target.blockItem.transform.position, (Vector2)strike.transform.position);
        Assert.True(Vector2.Distance(Ball.transform.position, target.blockItem.transform.position) < 3f);
        // The strike's own check collider breaks the tagged block.
        Touch(strike.m_checkCollision, target.blockItem);
        Assert.Null(Game.arrayTileData[target.x, target.y]);
    }

    [Fact]
    public void ACaughtItemAppliesShowsItsIconAndAddsEquipmentExp()
    {
        Start(1);
        Launch();
        int exp = Singleton<DataManager>.Instance.equipment.arrayEquipmentData[1].saveData.exp;
        Pve.m_dropManager.AddDropItem(Vector3.zero, DROP_ITEM_TYPE.COIN_05);
        // A coin is caught first and another is dropped after the item, so a CoinShadow shows up
        // with the item.
        Touch(Harness.Find<GameDropItem>(), Bar, true);
        Pve.m_dropManager.DropItem(Vector3.zero, ITEM_TYPE.BAR_SIZE_UP);
        Pve.m_dropManager.AddDropItem(Vector3.zero, DROP_ITEM_TYPE.COIN_05);
        Touch(Item(ITEM_TYPE.BAR_SIZE_UP).item, Bar, true);
        Engine.Frame();
        Assert.NotNull(Harness.Find<CoinShadow>());

        Assert.Equal(BAR_SIZE_TYPE.BIG, Items.barSize);
        Assert.Equal("10", Harness.Text("ApplyItem(Clone)/m_textTime"));
        // Catching an item adds 1 exp to the equipment at index 1.
        Assert.Equal(exp + 1, Singleton<DataManager>.Instance.equipment.arrayEquipmentData[1].saveData.exp);
    }

    [Fact]
    public void GivingUpShowsStageFailAndRetryGoesBackToReady()
    {
        Start(1);
        Launch();
        // The first loss uses up the life; the second brings the continue popup, whose exit gives
        // the fail result.
        LoseTheBalls();
        Launch();
        LoseTheBalls();
        Harness.Tap("UIPopupContinue(Clone)/m_btnExit");
        Assert.Equal(GAME_RESULT.FAIL, Game.result);
        Assert.Equal("Level1 Fail", Harness.Text("UIPopupStageFail(Clone)/m_textTitle"));
        Harness.Tap("UIPopupStageFail(Clone)/m_btnRetry");
        Assert.Equal("1", Harness.Text("UISceneReady(Clone)/m_textLevelValue"));
        // Retry returns to Ready on the same level, and the game state goes back to OUT_GAME.
        Assert.Equal(PVE_GAME_STATE.OUT_GAME, State);
    }

    [Fact]
    public void TheCoinBonusLevelEndsAfterThirtySecondsWithItsCoins()
    {
        // Level 6 is the coin bonus level; touching coins adds them to the saved coins at once.
        Start(6);
        Launch();
        int coins = Singleton<DataManager>.Instance.common.coin;
        foreach (GameCoinData coin in Game.listCoinData.Take(3).ToList()) Touch(Ball, coin.coinItem, true);
        int got = Game.coin;
        Assert.True(got > 0);
        Assert.Equal(coins + got, Singleton<DataManager>.Instance.common.coin);

        // The level clears on its own once the 31 seconds have passed.
        Engine.Run(31f);
        Assert.Equal(GAME_RESULT.CLEAR, Game.result);
        Engine.Run(3f);
        // The popup adds half the coins with integer division; for example, 7 coins show "x 10".
        Assert.Equal("x " + (got + got / 2), Harness.Text("UIPopupCoinStageClear(Clone)/m_textCoin"));
    }

    [Fact]
    public void PauseStopsTimeKeepsTheTogglesAndContinuesOrGoesHome()
    {
        Start(1);
        Launch();
        Harness.Tap("m_btnPause");
        Assert.Equal(PVE_GAME_STATE.PAUSE, State);
        // Pausing sets timeScale to 0, and continuing restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        bool sound = Singleton<DataManager>.Instance.common.SFXOn;
        Harness.Tap("m_btnSound");
        Assert.Equal(!sound, Singleton<DataManager>.Instance.common.SFXOn);
        Harness.Tap("m_btnContinue");
        Assert.Equal(PVE_GAME_STATE.PLAY, State);
        Assert.Equal(1f, Time.timeScale);

        // After this released drag and two seconds of play, the timed pause popup appears and time
        // slows; four more seconds bring the full pause popup.
        Drag(540, 1500, 600, 1500);
        Engine.Run(2f);
        Assert.NotNull(Harness.Find<UIPopupPauseTime>());
        Assert.True(Time.timeScale < 1f);
        Engine.Run(4f);
        Assert.NotNull(Harness.Find<UIPopupPause>());
        Harness.Tap("m_btnMenu");
        Assert.NotNull(Harness.Find<UISceneLobby>());
        Assert.Equal(PVE_GAME_STATE.OUT_GAME, State);
    }

    [Fact]
    public void DamageDependsOnTheSourceAndTheBallItems()
    {
        Start(1, 2);
        Launch();
        GameItemManager items = Pve.m_itemMananger;
        items.ApplyDropItem(Item(ITEM_TYPE.BAR_GUN));
        Engine.Run(0.3f);
        // A bullet takes 1 HP off block (1,3).
        Touch(Harness.Find<GameBulletItem>(), Block(1, 3));
        Assert.Equal(1, HP(1, 3));
        // A lightning point taken from the pool breaks block (2,3) outright.
        Touch(MonoSingleton<PoolingManager>.Instance.PopItem<LightningPoint>().m_checkCollision, Block(2, 3));
        Assert.Null(Game.arrayTileData[2, 3]);

        items.ApplyDropItem(Item(ITEM_TYPE.BALL_SIZE_UP));
        // A big ball breaks the hit block and its left neighbour, and takes 1 HP from the right
        // and lower neighbours.
        Touch(Ball, Block(5, 3));
        Assert.Null(Game.arrayTileData[5, 3]);
        Assert.Null(Game.arrayTileData[4, 3]);
        Assert.Equal(1, HP(6, 3));
        Assert.Equal(1, HP(5, 4));

        // The big ball has worn off after 10.5 seconds.
        Engine.Run(10.5f);
        Assert.False(Items.isBigBall);
        items.ApplyDropItem(Item(ITEM_TYPE.BALL_POWER_UP));
        // A power ball turns block colliders into triggers; it breaks (0,4) and leaves (1,4) at
        // full HP.
        Assert.True(Block(0, 4).m_collider2D.isTrigger);
        Touch(Ball, Block(0, 4));
        Assert.Null(Game.arrayTileData[0, 4]);
        Assert.Equal(2, HP(1, 4));
    }

    [Fact]
    public void ABoomTakesItsNeighboursAndABigBallSplashSetsItOff()
    {
        Start(3, 2);
        Launch();
        // Level 3 of chapter 2 has a boom block at (4,4). Breaking it also breaks its four direct
        // neighbours, 5 blocks in all, while (2,4), two tiles away, stays.
        Touch(Ball, Block(4, 4));
        foreach (var xy in new[] { (4, 4), (3, 4), (5, 4), (4, 3), (4, 5) }) Assert.Null(Game.arrayTileData[xy.Item1, xy.Item2]);
        Assert.Equal(5, Game.breakBlock);
        Assert.NotNull(Game.arrayTileData[2, 4]);

        Start(3, 2);
        Launch();
        Pve.m_itemMananger.ApplyDropItem(Item(ITEM_TYPE.BALL_SIZE_UP));
        // Here the big ball's splash from (4,5) reaches the boom at (4,4), which sets it off: 6
        // blocks break, and (5,5) only loses 1 HP.
        Touch(Ball, Block(4, 5));
        foreach (var xy in new[] { (4, 5), (3, 5), (4, 4), (3, 4), (5, 4), (4, 3) }) Assert.Null(Game.arrayTileData[xy.Item1, xy.Item2]);
        Assert.Equal(1, HP(5, 5));
        Assert.Equal(6, Game.breakBlock);
    }

    [Fact]
    public void DropsAreRolledByTheBlocksRates()
    {
        Start(1);
        Launch();
        var ingame = Singleton<ControlManager>.Instance.ingame;
        // Each level start marks between 1 and 3 mission blocks as mineral blocks, and a mineral
        // block drops a mineral.
        Assert.InRange(Game.listMissionBlockData.Count(b => b.isMineralBlock), 1, 3);
        BaseBlockData mineral = Game.listMissionBlockData.First(b => b.isMineralBlock);
        Assert.Equal(DROP_ITEM_TYPE.MINERAL, ingame.GetDropItem(mineral));

        BaseBlockData block = Game.listMissionBlockData.First(b => !b.isMineralBlock);
        var rolls = Enumerable.Range(0, 10000).Select(i => ingame.GetDropItem(block)).ToList();
        // The five expected rates add up to 1.0. Over 10000 rolls each share must land within
        // 0.015 of its rate.
        foreach (var rate in new[] { (DROP_ITEM_TYPE.COIN_01, 0.10), (DROP_ITEM_TYPE.COIN_05, 0.03), (DROP_ITEM_TYPE.COIN_10, 0.01), (DROP_ITEM_TYPE.ITEM, 0.08), (DROP_ITEM_TYPE.NONE, 0.78) })
            Assert.InRange(rolls.Count(r => r == rate.Item1) / 10000.0, rate.Item2 - 0.015, rate.Item2 + 0.015);

        // A hundred item drops must bring more than 5 kinds, and never the three excluded types.
        for (int i = 0; i < 100; i++) Pve.m_dropManager.AddDropItem(Vector3.zero, DROP_ITEM_TYPE.ITEM);
        var falling = Singleton<DataManager>.Instance.item.arrayDropItemData.Where(d => d.item != null && d.item.gameObject.activeSelf).Select(d => d.type).ToList();
        Assert.True(falling.Count > 5);
        Assert.Empty(falling.Intersect(new[] { ITEM_TYPE.MINERAL, ITEM_TYPE.BAR_SIZE_UP_NOTIME, ITEM_TYPE.REVERSE }));
        GameDropItem one = Harness.Find<GameDropItem>();
        // Drops fall at 3 per second from y 0, so after one second they are below -2.
        Assert.Equal(-3f, one.rigi2D.velocity.y);
        Engine.Run(1f);
        Assert.True(one.transform.position.y < -2f);
    }

    [Fact]
    public void EachGoalClearsWhenItsTargetsAreTaken()
    {
        Start(4);
        Launch();
        // Level 4 clears when all its password blocks are taken; the list is copied first because
        // touches remove entries from it.
        foreach (GamePasswordData password in Game.listPasswordData.ToList())
        {
            Assert.False(Game.missionData1.IsClear());
            Touch(Ball, password.passwordItem);
        }
        Assert.True(Game.missionData1.IsClear());
        Engine.Run(2f);
        Assert.Empty(Game.listPasswordData);
        Assert.Equal(PVE_GAME_STATE.CLEAR_EFFECT, State);

        Start(5);
        Launch();
        GameMeteorItem meteor = Harness.Find<GameMeteorItem>();
        // Level 5 clears on the third meteor hit.
        for (int i = 0; i < 3; i++) { Assert.False(Game.missionData1.IsClear()); Touch(Ball, meteor); }
        Assert.True(Game.missionData1.IsClear());
        Engine.Run(2f);
        Assert.Equal("3/3", Harness.Text("m_objUI/m_textNumMission1"));

        Start(7);
        Launch();
        // Level 7 monsters may not be on screen yet, so the loop runs time until one appears; at
        // most 100 rounds guard against waiting forever.
        for (int i = 0; i < 100 && Game.breakMonster < 3; i++)
        {
            Assert.False(Game.missionData1.IsClear());
            if (Harness.Find<GameMonsterItem>() == null) Engine.Run(1f); else Touch(Ball, Harness.Find<GameMonsterItem>());
        }
        Assert.True(Game.missionData1.IsClear());

        Start(8);
        Launch();
        // The level 8 boss needs 15 hits.
        for (int i = 0; i < 15; i++) { Assert.False(Game.missionData1.IsClear()); Touch(Ball, Harness.Find<GameBossItem>()); }
        Assert.True(Game.missionData1.IsClear());

        Start(9);
        Launch();
        // Level 9's goal clears after 6 touches on the first rescue target; its counter then reads
        // "2/2".
        for (int i = 0; i < 6; i++) { Assert.False(Game.missionData1.IsClear()); Touch(Ball, Game.listRescueData[0].rescurItem); }
        Assert.True(Game.missionData1.IsClear());
        Engine.Run(3f);
        Assert.Equal("2/2", Harness.Text("m_objUI/m_textNumMission1"));
    }

    [Fact]
    public void AStarGoesWithEachLifeDownToOneAndTheCoinContinueIsOnce()
    {
        Start(1);
        Launch();
        // With extra balls in play, losing one ball is not a lost life, and play goes on.
        Pve.m_itemMananger.ApplyDropItem(Item(ITEM_TYPE.BALL_ADD_2));
        Touch(Ball, Deadline());
        Assert.Equal(2, Game.listBallData.Count);
        Assert.Equal(PVE_GAME_STATE.PLAY, State);

        LoseTheBalls();
        Assert.Equal(PVE_GAME_STATE.READY_SHOT, State);
        // Losing all balls uses the one life and drops a star, from 3 to 2.
        Assert.Equal(0, Game.life);
        Assert.Equal(2, Game.clearStar);
        Launch();
        LoseTheBalls();
        Assert.NotNull(Harness.Find<UIPopupContinue>());
        int before = Singleton<DataManager>.Instance.common.coin;
        Harness.Tap("m_btnRevivalCoin");
        // A revival costs 500 coins, gives a new shot and drops the stars to 1.
        Assert.Equal(before - 500, Singleton<DataManager>.Instance.common.coin);
        Assert.Equal(PVE_GAME_STATE.READY_SHOT, State);
        Assert.Equal(1, Game.revivalCoinCount);
        Assert.Equal(1, Game.clearStar);
        Launch();
        LoseTheBalls();
        int coins = Singleton<DataManager>.Instance.common.coin;
        Harness.Tap("m_btnRevivalCoin");
        // A second coin revival is refused; the coins stay the same and the popup stays open.
        Assert.Equal(coins, Singleton<DataManager>.Instance.common.coin);
        Assert.NotNull(Harness.Find<UIPopupContinue>());
        Assert.Equal(1, Game.clearStar);
    }

    [Fact]
    public void AClearShowsItsStarsAndCoinsSavesTheLevelAndOpensTheNext()
    {
        string dir = Start(1);
        Launch();
        // Losing one life first is why the clear shows 2 stars.
        LoseTheBalls();
        Launch();
        Pve.m_dropManager.AddDropItem(Vector3.zero, DROP_ITEM_TYPE.COIN_05);
        Touch(Harness.Find<GameDropItem>(), Bar, true);
        foreach (GameBlockData block in Game.listBlockData.ToList()) Touch(Ball, block.blockItem);
        Assert.Equal(PVE_GAME_STATE.CLEAR_EFFECT, State);
        Engine.Run(2f);
        Assert.NotNull(Harness.Find<UIPopupCompleteTarget>());
        Engine.Run(5f);
        Assert.Equal("Level1 Clear", Harness.Text("UIPopupStageClear(Clone)/m_textTitle"));
        Assert.Equal("Score 180", Harness.Text("UIPopupStageClear(Clone)/m_textScore"));
        // The one caught COIN_05 drop is the clear's "x 5".
        Assert.Equal("x 5", Harness.Text("UIPopupStageClear(Clone)/m_textCoin"));
        Assert.Equal(2, Engine.AllComponents<UIStarItem>().Count(star => star.m_objEnableEffect.activeSelf));
        Harness.Tap("UIPopupStageClear(Clone)/m_btnNext");
        Assert.Equal("2", Harness.Text("UISceneReady(Clone)/m_textLevelValue"));

        // Booting again on the same folder reads back the saved clear: 2 stars, and level 2 open.
        Harness.Boot(dir);
        Assert.Equal(STAGE_STATE.CLEAR, Singleton<DataManager>.Instance.stage.GetLevelData(1, 1).saveData.state);
        Assert.Equal(2, Singleton<DataManager>.Instance.stage.GetLevelData(1, 1).saveData.star);
        Assert.Equal(STAGE_STATE.OPEN, Singleton<DataManager>.Instance.stage.GetLevelData(1, 2).saveData.state);
    }

    [Fact]
    public void ClearingAChaptersLastLevelPaysItsRewardOnce()
    {
        Start(20);
        Launch();
        int coins = Singleton<DataManager>.Instance.common.coin;
        for (int i = 0; i < 15; i++) Touch(Ball, Harness.Find<GameBossItem>());
        Engine.Run(8f);
        // Clearing chapter 1's last level pays 500 at once, and chapter 2 opens.
        Assert.Equal(coins + 500, Singleton<DataManager>.Instance.common.coin);
        Harness.Tap("UIPopupStageClear(Clone)/m_btnNext");
        Assert.Equal("x500", Harness.Text("UIPopupChapterClear(Clone)/m_textExplainEarn"));
        Harness.Tap("UIPopupChapterClear(Clone)/m_btnContinue");
        Assert.Equal(STAGE_STATE.OPEN, Singleton<DataManager>.Instance.stage.GetLevelData(2, 1).saveData.state);

        CommonData.SetSelectChapter(1);
        CommonData.SetSelectLevel(20);
        // Clearing the same level again must not pay the reward twice.
        Singleton<ControlManager>.Instance.stage.ClearLevel();
        Assert.Equal(coins + 500, Singleton<DataManager>.Instance.common.coin);

        Start(20, 5);
        Launch();
        coins = Singleton<DataManager>.Instance.common.coin;
        for (int i = 0; i < 100 && !Game.missionData1.IsClear(); i++) Touch(Ball, Harness.Find<GameBossItem>());
        Engine.Run(8f);
        // Chapter 5's last level pays 2500 and marks the chapter clear, and the Ready screen
        // afterwards shows 100 as its level value.
        Assert.Equal(coins + 2500, Singleton<DataManager>.Instance.common.coin);
        Assert.Equal(STAGE_STATE.CLEAR, Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(5).saveData.state);
        Harness.Tap("UIPopupStageClear(Clone)/m_btnNext");
        Assert.Equal("x2500", Harness.Text("UIPopupChapterClear(Clone)/m_textExplainEarn"));
        Harness.Tap("UIPopupChapterClear(Clone)/m_btnContinue");
        Assert.Equal("100", Harness.Text("UISceneReady(Clone)/m_textLevelValue"));
    }

    [Fact]
    public void EachCaughtItemDoesWhatItsCodeSaysAndTimedOnesEnd()
    {
        Start(1);
        Launch();
        // The checks run in order in one game, so later expectations, such as the ball totals,
        // depend on the checks before them. RANDOM passes if any of its three possible effects
        // shows.
        var checks = new (ITEM_TYPE, System.Func<bool>)[]
        {
            (ITEM_TYPE.BAR_SIZE_UP, () => Items.barSize == BAR_SIZE_TYPE.BIG),
            (ITEM_TYPE.BAR_SIZE_DOWN, () => Items.barSize == BAR_SIZE_TYPE.SMALL),
            (ITEM_TYPE.BALL_SPEED_DOWN, () => Items.ballSpeed == BALL_SPEED_TYPE.SLOW && Ball.rigi2d.velocity.y < 4f),
            (ITEM_TYPE.BALL_SPEED_UP, () => Items.ballSpeed == BALL_SPEED_TYPE.FAST && Ball.rigi2d.velocity.y > 6f),
            (ITEM_TYPE.BALL_ADD_2, () => Game.listBallData.Count == 3),
            (ITEM_TYPE.BALL_ADD_3, () => Game.listBallData.Count == 12),
            (ITEM_TYPE.BALL_ADD_5, () => Game.listBallData.Count == 31),
            (ITEM_TYPE.BALL_SIZE_UP, () => Items.isBigBall && Ball.m_circleCollider2D.radius > 0.3f),
            (ITEM_TYPE.BALL_POWER_UP, () => Items.isPowerBall && Ball.m_objPowerBall.gameObject.activeSelf),
            (ITEM_TYPE.BAR_MAGNET, () => Items.isMagnet),
            (ITEM_TYPE.BAR_GUN, () => Items.isShotBullet && Bar.m_objGun.activeSelf),
            (ITEM_TYPE.LIFE_ADD, () => Game.life == 2),
            (ITEM_TYPE.GUARDIAN_NET, () => Items.isGuadiannet && Pve.m_wallManager.m_objGuardianWall.activeSelf),
            (ITEM_TYPE.BALL_LIGHTNING, () => Items.isLightining),
            (ITEM_TYPE.BAR_TRANSPARENT, () => Items.isTransparent && Bar.m_spriteBar.color.a < 0.5f),
            (ITEM_TYPE.RANDOM, () => Items.isShotBullet || Items.isTransparent || Game.life == 2),
            (ITEM_TYPE.MINERAL, () => Game.mineral == 1),
            (ITEM_TYPE.BAR_SIZE_UP_NOTIME, () => Items.barSize == BAR_SIZE_TYPE.BIG),
            (ITEM_TYPE.REVERSE, () => Items.isReverse),
            (ITEM_TYPE.LASER, () => Items.isLaser),
            (ITEM_TYPE.AUTO, () => Items.isAuto),
        };
        foreach (var check in checks)
        {
            // Effects are reset before each catch so that one item's flags do not satisfy
            // another's check.
            Singleton<ControlManager>.Instance.ingameItem.ResetData();
            Catch(check.Item1);
            Assert.True(check.Item2(), check.Item1.ToString());
        }

        Singleton<ControlManager>.Instance.ingameItem.ResetData();
        // Only items with a life time are caught here, leaving out BAR_SIZE_DOWN and
        // BALL_SPEED_DOWN. That gives 11 effects at once, each with its own ApplyItem icon.
        foreach (var timed in checks.Select(c => c.Item1).Where(t => Item(t).life_time > 0 && t != ITEM_TYPE.BAR_SIZE_DOWN && t != ITEM_TYPE.BALL_SPEED_DOWN)) Catch(timed);
        Assert.Equal(11, Items.listTotalItemData.Count);
        Assert.Equal(11, Engine.AllComponents<ApplyItem>().Count);
        // Sixteen seconds outlast every timer, so all flags, sizes and speeds must be back to
        // normal.
        Engine.Run(16f);
        Assert.Empty(Items.listTotalItemData);
        Assert.Null(Harness.Find<ApplyItem>());
        Assert.False(Items.isBigBall || Items.isPowerBall || Items.isMagnet || Items.isShotBullet || Items.isGuadiannet || Items.isLightining || Items.isTransparent || Items.isReverse || Items.isLaser || Items.isAuto);
        Assert.Equal(BAR_SIZE_TYPE.NORMAL, Items.barSize);
        Assert.Equal(BALL_SPEED_TYPE.NORMAL, Items.ballSpeed);
    }
}

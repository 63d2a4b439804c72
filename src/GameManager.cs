/*
 * Runs one in-game session as a state machine around CommonData's game-state event. While this
 * object is active, each state change is routed to a handler here, and several handlers fire the
 * next state themselves. That gives chains such as SET_GAME_DATA to SHOW_TARGET, SETGAME to
 * PLAY_FIRST, DEAD through DEAD_EFFECT to DEAD_END, and CLEAR through CLEAR_EFFECT to END_WAIT.
 * The sub-managers are prepared once in Awake, set up per stage in SetGame, stopped on clear and
 * released on OUT_GAME. Gameplay objects also report block breaks, collisions and pickups here,
 * and these are forwarded to the sub-managers and the ControlManager controllers. During PLAY,
 * Update advances play time and slows time once the player lets go of the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoSingleton<GameManager>
{
    public UIInGame m_uiIngame;
    public GameBarManager m_barManager;
    public GameDropManager m_dropManager;
    public GameBallManager m_ballManager;
    public GameWallManager m_wallManager;
    public GameBrickManager m_brickManager;
    public GameMonsterManager m_monsterManager;
    public GameBossManager m_bossManager;
    public GameEffectManager m_effectManager;
    public GameStartShot m_startShot;

    /// <summary>
    /// Stays false after FirstPlay or RePlay until the first press, so slow motion never starts
    /// before the player has touched the screen at least once in that run.
    /// </summary>
    private bool isCheckNotouchTime = false;
    /// <summary>
    /// Real seconds since the finger was lifted. Reset to zero whenever the screen is held or the
    /// pause popup opens.
    /// </summary>
    private float m_notouchTime = 0f;

    /// <summary>
    /// Init needs the serialized manager references, and the object then stays inactive until
    /// StartGame turns it on.
    /// </summary>
    private void Awake()
    {
        Instance.Init();
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Listening only while enabled means state changes reach this class only between StartGame
        // and Release. Release deactivates the object, which removes the listener here.
        AdManager.Instance.ShowTopBanner();
        CommonData.m_eventChangeGameState.AddListener(ChangeGameState);
    }
    private void OnDisable()
    {
        AdManager.Instance.HideTopBanner();
        CommonData.m_eventChangeGameState.RemoveListener(ChangeGameState);
    }

    /// <summary>
    /// Scaled deltaTime is used, so the slow motion from CheckNoTouch also slows item timers and
    /// play time.
    /// </summary>
    private void Update()
    {
        if (CommonData.m_gameState == GAME_STATE.PLAY)
        {
            Singleton<ControlManager>.Instance.ingameBall.DecreaseApplyItemTime(Time.deltaTime);

            Singleton<ControlManager>.Instance.ingame.AddPlayTime(Time.deltaTime);
            Singleton<ControlManager>.Instance.ingame.CheckEndGame();

            CheckNoTouch();
        }
    }

    /// <summary>
    /// Scales time by how long the finger has been up, counted with unscaled time so the countdown
    /// is not slowed by its own effect. For example, after 2 real seconds the scale is 0.2, and at
    /// 4 seconds it is 0.1. On the first frame at or past 5 seconds, the counter returns to zero
    /// and the pause popup opens.
    /// </summary>
    private void CheckNoTouch()
    {
        if (!isCheckNotouchTime && Input.GetMouseButtonDown(0))
        {
            isCheckNotouchTime = true;
        }
        if (isCheckNotouchTime && !Input.GetMouseButton(0))
        {
            m_notouchTime += Time.unscaledDeltaTime;
            if (m_notouchTime < 3f)
            {
                Time.timeScale = 0.2f;
            }
            else if (m_notouchTime < 5f)
            {
                Time.timeScale = 0.1f;
            }
            else
            {
                m_notouchTime = 0f;
                UIManager.Instance.OpenPopup<UIPopupPause>();
            }
        }
        else
        {
            // Touching again, or not having touched yet, restores normal speed and clears the
            // counter. The checks avoid rewriting values that are already set.
            if (Time.timeScale != 1f)
            {
                Time.timeScale = 1f;
            }
            if (m_notouchTime != 0f)
            {
                m_notouchTime = 0f;
            }
        }
    }

    /// <summary>
    /// The order matters here. The object must be active before SET_GAME_DATA is fired, because the
    /// listener is only added in OnEnable; otherwise the first state change would be missed.
    /// </summary>
    public void StartGame()
    {
        Singleton<ControlManager>.Instance.ingame.SetNewGame();
        m_uiIngame.gameObject.SetActive(true);
        gameObject.SetActive(true);
        CommonData.SetChangeGameState(GAME_STATE.SET_GAME_DATA);
    }

    /// <summary>
    /// Every transition first restores normal speed, so slow motion or a pause does not carry into
    /// the next state. PAUSE sets it to zero again afterwards.
    /// </summary>
    private void ChangeGameState()
    {
        Time.timeScale = 1f;
        switch (CommonData.m_gameState)
        {
            case GAME_STATE.SET_GAME_DATA:
                SetGameData();
                break;
            // Only opens the popup and does not advance the state, so moving to SETGAME must come
            // from elsewhere. PLAY_FIRST and PLAY_RE also leave the next state to others.
            case GAME_STATE.SHOW_TARGET:
                ShowPopupTarget();
                break;
            case GAME_STATE.SETGAME:
                SetGame();
                break;
            case GAME_STATE.PLAY_FIRST:
                FirstPlay();
                break;
            case GAME_STATE.PLAY_RE:
                RePlay();
                break;
            case GAME_STATE.PLAY:
                PlayGame();
                break;
            case GAME_STATE.PAUSE:
                Pause();
                break;
            case GAME_STATE.DEAD:
                GameDead();
                break;
            case GAME_STATE.DEAD_EFFECT:
                GameDeadWait();
                break;
            case GAME_STATE.DEAD_END:
                GameDeadEnd();
                break;
            case GAME_STATE.CLEAR:
                GameClear();
                break;
            case GAME_STATE.CLEAR_EFFECT:
                GameClearWait();
                break;
            case GAME_STATE.END_WAIT:
                GameEndWait();
                break;
            case GAME_STATE.END_COMPLETE:
                GameEnd();
                break;
            case GAME_STATE.OUT_GAME:
                Release();
                break;

            default:
                break;
        }
    }

    private void Init()
    {
        m_barManager.Init();
        m_dropManager.Init();
        m_ballManager.Init();
        m_wallManager.Init();
        m_brickManager.Init();
        m_monsterManager.Init();
        m_bossManager.Init();

        m_startShot.Init();
    }

    /// <summary>
    /// Opens the in-game scene and then moves straight on to SHOW_TARGET.
    /// </summary>
    private void SetGameData()
    {
        UIManager.Instance.OpenScene<UISceneInGame>();

        CommonData.SetChangeGameState(GAME_STATE.SHOW_TARGET);
    }

    private void ShowPopupTarget()
    {
        UIManager.Instance.OpenPopup<UIPopupTarget>();
    }

    /// <summary>
    /// Each sub-manager lays out the stage before the first ball is put into play by PLAY_FIRST.
    /// </summary>
    private void SetGame()
    {
        m_barManager.SetGame();
        m_dropManager.SetGame();
        m_ballManager.SetGame();
        m_wallManager.SetGame();
        m_brickManager.SetGame();
        m_monsterManager.SetGame();
        m_bossManager.SetGame();

        CommonData.SetChangeGameState(GAME_STATE.PLAY_FIRST);
    }

    /// <summary>
    /// Only the clear path calls this. Death stops only the ball, bar and drop managers in
    /// GameDead.
    /// </summary>
    private void EndGame()
    {
        m_barManager.EndGame();
        m_dropManager.EndGame();
        m_ballManager.EndGame();
        m_wallManager.EndGame();
        m_brickManager.EndGame();
        m_monsterManager.EndGame();
        m_bossManager.EndGame();
    }

    /// <summary>
    /// Deactivating the object also hides the top banner and detaches the state listener through
    /// OnDisable.
    /// </summary>
    private void Release()
    {
        m_barManager.Release();
        m_dropManager.Release();
        m_ballManager.Release();
        m_wallManager.Release();
        m_brickManager.Release();
        m_monsterManager.Release();
        m_bossManager.Release();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies every equipment entry flagged isApply through the same ApplyItem path as picked-up
    /// drops, then lets the equipment controller consume the selection. This runs on each entry
    /// into PLAY.
    /// </summary>
    private void PlayGame()
    {
        Time.timeScale = 1f;
        for (int i = 0, max = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < max; i++)
        {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isApply)
            {
                ApplyItem(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].dropItemData);
            }
        }
        Singleton<ControlManager>.Instance.equipment.UseSelectItem();
    }

    /// <summary>
    /// Halts the ball, bar and drops, then waits in DEAD_EFFECT for the running effects to end.
    /// </summary>
    private void GameDead()
    {
        Time.timeScale = 1f;
        m_ballManager.DeadGame();
        m_barManager.DeadGame();
        m_dropManager.DeadGame();
        CommonData.SetChangeGameState(GAME_STATE.DEAD_EFFECT);
    }

    private void GameDeadWait()
    {
        StartCoroutine(WaitEndGame());
    }

    /// <summary>
    /// WaitUntil checks once per frame. DEAD_END fires only after the ingame effect list is empty;
    /// if it never empties, the state stays in DEAD_EFFECT.
    /// </summary>
    private IEnumerator WaitEndGame()
    {
        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);
        CommonData.SetChangeGameState(GAME_STATE.DEAD_END);
    }

    /// <summary>
    /// With a life left the run restarts through PLAY_RE. Otherwise the continue popup or the end
    /// flow is chosen.
    /// </summary>
    private void GameDeadEnd()
    {
        if (Singleton<DataManager>.Instance.ingame.life > 0)
        {
            CommonData.SetChangeGameState(GAME_STATE.PLAY_RE);
        }
        else
        {
            // The continue popup opens when either revival count is below 1 and neither mission is
            // COIN_BONUS. For example, revivalAdCount 0 and revivalCoinCount 2 with normal
            // missions opens the popup. Both counts at 1 or more, or any coin-bonus mission, ends
            // the game instead.
            if ((Singleton<DataManager>.Instance.ingame.revivalAdCount < 1 ||
            Singleton<DataManager>.Instance.ingame.revivalCoinCount < 1) &&
            Singleton<DataManager>.Instance.ingame.missionData1.type != LEVEL_MISSION_TYPE.COIN_BONUS &&
            Singleton<DataManager>.Instance.ingame.missionData2.type != LEVEL_MISSION_TYPE.COIN_BONUS)
            {
                UIManager.Instance.OpenPopup<UIPopupContinue>();
            }
            else
            {
                Singleton<ControlManager>.Instance.ingame.EndGame();
                CommonData.SetChangeGameState(GAME_STATE.END_WAIT);
            }
        }
    }

    /// <summary>
    /// Sub-managers are stopped before the clear effects run, so nothing keeps moving while they
    /// play.
    /// </summary>
    private void GameClear()
    {
        Time.timeScale = 1f;
        EndGame();
        StartCoroutine(GameClearEffect());
    }

    /// <summary>
    /// The result and the level clear are recorded before any effect plays. The brick effect then
    /// finishes completely before the monster effect starts, because each nested coroutine is
    /// awaited.
    /// </summary>
    IEnumerator GameClearEffect()
    {
        Singleton<ControlManager>.Instance.ingame.EndGame();
        Singleton<ControlManager>.Instance.stage.ClearLevel();

        yield return StartCoroutine(m_brickManager.ClearEffect());
        yield return StartCoroutine(m_monsterManager.ClearEffect());

        CommonData.SetChangeGameState(GAME_STATE.CLEAR_EFFECT);
    }

    private void GameClearWait()
    {
        StartCoroutine(WaitClearGame());
    }

    /// <summary>
    /// Same wait as WaitEndGame, but it leads to END_WAIT.
    /// </summary>
    private IEnumerator WaitClearGame()
    {
        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);
        CommonData.SetChangeGameState(GAME_STATE.END_WAIT);
    }

    /// <summary>
    /// A clear shows the target-complete popup. A coin-bonus stage that ends by time-out also
    /// counts as completing its target. Any other result goes directly to END_COMPLETE.
    /// </summary>
    private void GameEndWait()
    {
        if (Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.CLEAR)
        {
            UIManager.Instance.OpenPopup<UIPopupCompleteTarget>();
        }
        else
        {
            if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS ||
                Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
            {
                if (Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.FAIL_TIME_OUT)
                {
                    UIManager.Instance.OpenPopup<UIPopupCompleteTarget>();
                }
                else
                {
                    CommonData.SetChangeGameState(GAME_STATE.END_COMPLETE);
                }
            }
            else
            {
                CommonData.SetChangeGameState(GAME_STATE.END_COMPLETE);
            }
        }
    }

    /// <summary>
    /// A coin-bonus stage always gets the coin result popup, whatever the result. Otherwise the
    /// popup depends on the result, and NONE shows nothing.
    /// </summary>
    private void GameEnd()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS ||
                Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            UIManager.Instance.OpenPopup<UIPopupCoinStageClear>();
        }
        else
        {
            switch (Singleton<DataManager>.Instance.ingame.result)
            {
                case GAME_RESULT.NONE:
                    break;
                case GAME_RESULT.FAIL:
                    UIManager.Instance.OpenPopup<UIPopupStageFail>();
                    break;
                case GAME_RESULT.CLEAR:
                    UIManager.Instance.OpenPopup<UIPopupStageClear>();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Moving blocks skip the double-removal guard and the boom check. The drop is spawned first,
    /// while the block item's position is still available, and then the block is broken.
    /// </summary>
    public void RemoveBlock(GameMoveBlockData blockData)
    {
        CheckDropItem(blockData, blockData.blockItem.transform);
        Singleton<ControlManager>.Instance.ingameBlock.RemoveBlock(blockData);
        m_brickManager.BreakBlock(blockData.blockItem);
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.BREAK_BLOCK, 1);
    }

    public void RemoveBlock(GameBlockData blockData)
    {
        // The flag is set before CheckBoom. If an explosion chain leads back to a block already
        // being removed, it returns here instead of recursing without end.
        if (blockData.isRemoveBlock) return;
        blockData.isRemoveBlock = true;

        CheckBoom(blockData);
        CheckDropItem(blockData, blockData.blockItem.transform);
        Singleton<ControlManager>.Instance.ingameBlock.RemoveBlock(blockData);
        m_brickManager.BreakBlock(blockData.blockItem);
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.BREAK_BLOCK, 1);
    }

    public void CollisionCoin(GameCoinData coinData)
    {
        Singleton<ControlManager>.Instance.ingameBlock.CollisionCoin(coinData);
        m_brickManager.RemoveBlock(coinData.coinItem);
    }

    public void CollisionBigBall(GameBlockData blockData)
    {
        // Each block in the blast area loses one HP, and any block that reaches zero goes through
        // the full RemoveBlock path, including its own boom and drop. For example, a block at 2 HP
        // survives with 1. Entries are treated as GameBlockData.
        List<BaseTileData> tileDatas = Singleton<ControlManager>.Instance.ingame.GetBoomTileData(blockData);
        if (tileDatas != null)
        {
            for (int i = 0, max = tileDatas.Count; i < max; i++)
            {
                GameBlockData block = tileDatas[i] as GameBlockData;
                block.currentHP--;
                if (block.currentHP <= 0)
                {
                    RemoveBlock(block);
                }
            }
        }
        m_brickManager.ShowBigballEffect();
    }

    /// <summary>
    /// The stage's save state decides between a single coin and a random payout.
    /// </summary>
    private void CheckDropItem(IBlockData blockData, Transform transItem)
    {
        if (blockData.blockType == BLOCK_TYPE.COIN_BLOCK) // 코인 블럭이면
        {
            if (Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel).saveData.state == STAGE_STATE.CLEAR)
            {
                // 이미 깬 스테이지면
                m_dropManager.AddCoinItem(transItem.position, DROP_ITEM_TYPE.COIN_01);
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so the total is between 5 and
                // 30. It is split greedily into tens, fives and ones. For 27: coin10Num = 2, the
                // remainder 7 gives coin5Num = 1, and coin1Num = 2, so five coins are dropped that
                // sum to 27.
                int coin = Random.Range(5, 31);
                int coin10Num = coin / 10;
                int coin5Num = (coin - coin10Num * 10) / 5;
                int coin1Num = coin - coin10Num * 10 - coin5Num * 5;

                for (int i = 0; i < coin10Num; i++)
                {
                    m_dropManager.AddEventCoinItem(transItem.position, COIN_TYPE.TEN);
                }
                for (int i = 0; i < coin5Num; i++)
                {
                    m_dropManager.AddEventCoinItem(transItem.position, COIN_TYPE.FIVE);
                }
                for (int i = 0; i < coin1Num; i++)
                {
                    m_dropManager.AddEventCoinItem(transItem.position, COIN_TYPE.ONE);
                }
            }
        }
        else
        {
            // Non-coin blocks ask the ingame controller what to drop. Any type not listed, such as
            // a no-drop result, spawns nothing.
            DROP_ITEM_TYPE type = Singleton<ControlManager>.Instance.ingame.GetDropItem(blockData as IBlockData);
            switch (type)
            {
                case DROP_ITEM_TYPE.COIN_01:
                    m_dropManager.AddCoinItem(transItem.position, DROP_ITEM_TYPE.COIN_01);
                    break;
                case DROP_ITEM_TYPE.COIN_05:
                    m_dropManager.AddCoinItem(transItem.position, DROP_ITEM_TYPE.COIN_05);
                    break;
                case DROP_ITEM_TYPE.COIN_10:
                    m_dropManager.AddCoinItem(transItem.position, DROP_ITEM_TYPE.COIN_10);
                    break;
                case DROP_ITEM_TYPE.MINERAL:
                    m_dropManager.AddMineralItem(transItem.position);
                    break;
                case DROP_ITEM_TYPE.ITEM:
                    m_dropManager.AddRandomItem(transItem.position);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only BOOM blocks explode. Each tile in the blast area is removed outright, whatever its HP,
    /// and may set off further booms through RemoveBlock.
    /// </summary>
    private void CheckBoom(GameBlockData blockData)
    {
        if (blockData.blockType != BLOCK_TYPE.BOOM)
        {
            return;
        }
        var tileDatas = Singleton<ControlManager>.Instance.ingame.GetBoomTileData(blockData);
        if (tileDatas != null)
        {
            for (int i = 0, max = tileDatas.Count; i < max; i++)
            {
                RemoveBlock(tileDatas[i] as GameBlockData);
            }
        }
    }

    /// <summary>
    /// Applies the picked-up item and also feeds it to the equipment controller as experience.
    /// </summary>
    public void GetDropItem(GameDropItemData itemData)
    {
        ApplyItem(itemData);
        Singleton<ControlManager>.Instance.equipment.AddExp(itemData);
    }

    public void ApplyEventDrop(GameEventDropCoin item, COIN_TYPE m_coinType)
    {
        m_effectManager.ShowCoinEffect(item.transform.position, m_coinType);
        // Maps the coin type to its value: ONE is 1, FIVE is 5, and any other type is 10.
        Singleton<ControlManager>.Instance.ingame.AddOriginCoin(m_coinType == COIN_TYPE.ONE ? 1 : (m_coinType == COIN_TYPE.FIVE ? 5 : 10));
    }

    /// <summary>
    /// Coins and minerals are recognised by dropType. Everything else is sent to its owning manager
    /// by item type. The coin and life branches read itemData.item for the effect position, so
    /// those entries need an item set.
    /// </summary>
    public void ApplyItem(GameDropItemData itemData)
    {
        if (itemData.dropType == DROP_ITEM_TYPE.COIN_01)
        {
            m_effectManager.ShowCoinEffect(itemData.item.transform.position, COIN_TYPE.ONE);
            Singleton<ControlManager>.Instance.ingame.AddOriginCoin(1);
        }
        else if (itemData.dropType == DROP_ITEM_TYPE.COIN_05)
        {
            m_effectManager.ShowCoinEffect(itemData.item.transform.position, COIN_TYPE.FIVE);
            Singleton<ControlManager>.Instance.ingame.AddOriginCoin(5);
        }
        else if (itemData.dropType == DROP_ITEM_TYPE.COIN_10)
        {
            m_effectManager.ShowCoinEffect(itemData.item.transform.position, COIN_TYPE.TEN);
            Singleton<ControlManager>.Instance.ingame.AddOriginCoin(10);
        }
        else if (itemData.dropType == DROP_ITEM_TYPE.MINERAL)
        {
            Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_MINERAL, 1);
            Singleton<ControlManager>.Instance.ingame.AddMineral(1);
        }
        else
        {
            switch (itemData.type)
            {
                case ITEM_TYPE.BAR_SIZE_UP:
                case ITEM_TYPE.BAR_SIZE_DOWN:
                case ITEM_TYPE.BAR_MAGNET:
                case ITEM_TYPE.BAR_GUN:
                case ITEM_TYPE.BAR_TRANSPARENT:
                case ITEM_TYPE.BAR_SIZE_UP_NOTIME:
                    m_barManager.AddItem(itemData);
                    break;
                case ITEM_TYPE.BALL_SPEED_DOWN:
                case ITEM_TYPE.BALL_SPEED_UP:
                case ITEM_TYPE.BALL_ADD_2:
                case ITEM_TYPE.BALL_ADD_3:
                case ITEM_TYPE.BALL_ADD_5:
                case ITEM_TYPE.BALL_SIZE_UP:
                case ITEM_TYPE.BALL_POWER_UP:
                case ITEM_TYPE.BALL_LIGHTNING:
                    m_ballManager.ApplyItem(itemData);
                    break;
                case ITEM_TYPE.LIFE_ADD:
                    // Life can only be raised from below 2, so this never takes it past 2. At 2 or
                    // more, the pickup does nothing.
                    if (Singleton<DataManager>.Instance.ingame.life < 2)
                    {
                        Singleton<ControlManager>.Instance.ingame.AddLife(1);
                        MonoSingleton<GameEffectManager>.Instance.ShowLifeEffect(itemData.item.transform.position);
                    }
                    break;
                case ITEM_TYPE.GUARDIAN_NET:
                    m_wallManager.AddItem(itemData);
                    break;
                case ITEM_TYPE.RANDOM:
                    SetRandomItem(itemData);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Range(0, 100) yields 0 to 99. Values 0 to 29 give a life (30%), 30 to 59 give the bar gun
    /// (30%), and 60 to 99 give transparency (40%).
    /// </summary>
    private void SetRandomItem(GameDropItemData itemData)
    {
        int random = Random.Range(0, 100);

        if (random < 30)
        {
            GameDropItemData lifeItem = Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.LIFE_ADD);
            // The life branch of ApplyItem shows its effect at item.transform, so the picked-up
            // object is copied onto the looked-up data first.
            lifeItem.item = itemData.item;
            ApplyItem(lifeItem);
        }
        else if (random < 60)
        {
            ApplyItem(Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.BAR_GUN));
        }
        else
        {
            ApplyItem(Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.BAR_TRANSPARENT));
        }
    }

    public void ShotBall(Vector2 direction)
    {
        m_ballManager.ShotBall(direction);
    }

    public void CrashEndLine(GameBallData ballData)
    {
        m_ballManager.CollisionEndLine(ballData);
    }

    /// <summary>
    /// The ball manager and the bar manager both track the held ball, so the two calls must be kept
    /// in step.
    /// </summary>
    public void MagnetBall(GameBallItem ballItem, Vector2 direction, bool isShowDirectionLine)
    {
        m_ballManager.AddMagnetBall(ballItem, direction, isShowDirectionLine);
        m_barManager.AddMagnetBall(ballItem);
    }

    /// <summary>
    /// Releasing the touch fires every ball held by the magnet and clears it from the bar.
    /// </summary>
    public void TouchUp()
    {
        m_ballManager.ShotMagnetBall();
        m_barManager.RemoveMagnetBall();
    }

    public void CreateDropOnTopWall(Vector3 position)
    {
        m_dropManager.AddRandomItem(position);
    }

    public void CreateMonster(MONSTER_TYPE type, Vector3 position)
    {
        m_monsterManager.CreateMonster(type, position);
    }

    public void BreakMonster(GameMonsterData monsterData)
    {
        m_monsterManager.BreakMonster(monsterData);
    }

    public void BreakBoss(GameBossData bossData)
    {
        m_bossManager.BreakBoss(bossData);
    }

    public void CollisionMeteor(GameMeteorData meteorData)
    {
        // The effect is shown at the meteor's position, then the collision is handled by the
        // ingame object controller and counted in the player stats.
        m_effectManager.ShowMeteorEffect(meteorData.meteorItem.transform.position);
        Singleton<ControlManager>.Instance.ingameObject.CollisionMeteor();
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_METEOR, 1);
    }

    /// <summary>
    /// The piece is registered first, and then the whole code is checked.
    /// </summary>
    public void CollisionPassword(GamePasswordData passwordData)
    {
        Singleton<ControlManager>.Instance.ingameObject.CollisionPassword(passwordData);

        CheckPasswordCorrect();
    }

    private void CheckPasswordCorrect()
    {
        if (Singleton<ControlManager>.Instance.ingameObject.IsPasswordCorrect())
        {
            StartCoroutine(RemovePasswordItem());
        }
    }

    private IEnumerator RemovePasswordItem()
    {
        // PAUSE sets the time scale to 0, so the delay below uses real time. Removal walks from
        // the end of the list, which keeps the remaining indices valid if removal shrinks the
        // list. Each piece takes 0.2 real seconds, so four pieces take about 0.8 s before PLAY
        // resumes.
        CommonData.SetChangeGameState(GAME_STATE.PAUSE);
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.OPEN_PASSWORD);
        for (int i = Singleton<DataManager>.Instance.ingame.listPasswordData.Count - 1; i >= 0; i--)
        {
            m_brickManager.RemoveBlock(Singleton<DataManager>.Instance.ingame.listPasswordData[i].passwordItem);
            Singleton<ControlManager>.Instance.ingameObject.RemoveBlock(Singleton<DataManager>.Instance.ingame.listPasswordData[i]);
            yield return new WaitForSecondsRealtime(0.2f);
        }

        CommonData.SetChangeGameState(GAME_STATE.PLAY);
    }

    private void StartEffect()
    {

    }

    /// <summary>
    /// Takes one life for the ball being put into play, resets the bar and ball, and starts the
    /// launch shot.
    /// </summary>
    private void FirstPlay()
    {
        isCheckNotouchTime = false;

        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);

        m_barManager.ResetGame();
        m_ballManager.ResetGame();
        m_startShot.StartShot();

        // Only the first LIFE_ADD equipment entry is considered. If it is applied, the life taken
        // above is given back, so the net change is zero; otherwise it is minus one.
        for (int i = 0, max = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < max; i++)
        {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].itemType == ITEM_TYPE.LIFE_ADD)
            {
                if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isApply)
                {
                    Singleton<ControlManager>.Instance.ingame.AddLife(1);
                    Singleton<ControlManager>.Instance.ingame.AddUILife(1);
                }
                break;
            }
        }
        Singleton<ControlManager>.Instance.equipment.UseSelectLifeItem();
    }

    /// <summary>
    /// Each retry after losing a ball also costs one clear star, in addition to the life.
    /// </summary>
    private void RePlay()
    {
        isCheckNotouchTime = false;
        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);
        Singleton<ControlManager>.Instance.ingame.AddClearStar(-1);

        m_barManager.ResetGame();
        m_ballManager.ResetGame();
        m_startShot.StartShot();
    }

    private void Pause()
    {
        // Stops scaled time completely. The next state change sets it back to 1.
        Time.timeScale = 0;
    }
}

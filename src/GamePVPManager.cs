/*
 * Runs one PVP round as a state machine on CommonData.m_pvpState: ChangeGameState listens for
 * state changes and calls the handler for the new state, and most handlers set the next state
 * themselves. Setup runs from SET_GAME_DATA through START_EFFECT and SETGAME to START_COUNT, then
 * waits until a touch release turns PLAY_FIRST or PLAY_RE into PLAY. A lost ball passes through
 * DEAD and DEAD_EFFECT to DEAD_END, which replays while lives remain. A result event leads through
 * CLEAR_EFFECT to END_COMPLETE, which opens the win or lose popup, and OUT_GAME releases every
 * sub-manager and hides the object.
 */
using UnityEngine;

public class GamePVPManager : BaseGameManager
{

    /// <summary>
    /// Adds the PVP UI and AI components at runtime and wires the sub-managers through Init. It
    /// then deactivates itself, so Update and the OnEnable subscriptions wait until StartGame
    /// activates the object.
    /// </summary>
    protected override void Awake()
    {
        // The HUD, the mini-map and the auto item's icon are scene objects under m_objUI, and the auto
        // item's bar control sits beside this manager; nothing else places them.
        m_objUI.AddComponent<UIPvpGame>();
        m_objUI.AddComponent<UIPvpMiniMap>();
        m_objUI.AddComponent<UIAutoIcon>();
        gameObject.AddComponent<GameAIManager>();
        Init();
        gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        // The same three handlers are removed in OnDisable, so they are registered only while the
        // object is active.
        CommonData.m_eventChangePvpState.AddListener(ChangeGameState);
        Singleton<DataManager>.Instance.ingamePVP.eventChangeResult.AddListener(SetResult);
        Singleton<DataManager>.Instance.ingame.eventChangeLife.AddListener(ChangeLife);

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        CommonData.m_eventChangePvpState.RemoveListener(ChangeGameState);
        Singleton<DataManager>.Instance.ingamePVP.eventChangeResult.RemoveListener(SetResult);
        Singleton<DataManager>.Instance.ingame.eventChangeLife.RemoveListener(ChangeLife);

        base.OnDisable();
    }

    protected override void Update()
    {
        // Item timers, play time and the PVP mission check advance only in PLAY, so they stand
        // still in every other state, while base.Update runs in all states.
        if(CommonData.m_pvpState == PVP_GAME_STATE.PLAY)
        {

            // UI 타이머
            Singleton<ControlManager>.Instance.ingameItem.Update();

            // 게임 시간 체크
            Singleton<ControlManager>.Instance.ingame.AddPlayTime(Time.deltaTime);

            // 전용 미션 체크
            Singleton<ControlManager>.Instance.ingame.CheckPVPClearMission();
        }

        base.Update();
    }

    #region << Game State >>
    public override void StartGame()
    {
        // Resets the round's data first, then activates the object to register the handlers, and
        // only then sets SET_GAME_DATA, so ChangeGameState is already listening when the first
        // state arrives.
        Singleton<ControlManager>.Instance.ingame.SetNewPVPGame();

        gameObject.SetActive(true);
        CommonData.SetChangePvpState(PVP_GAME_STATE.SET_GAME_DATA);

        base.StartGame();
    }
    #endregion

    #region << Change Game State >>
    private void ChangeGameState()
    {
        // Every transition resets timeScale to 1, which undoes an earlier PAUSE; only PAUSE sets
        // it back to 0.
        Time.timeScale = 1;
        switch (CommonData.m_pvpState)
        {
            case PVP_GAME_STATE.SET_GAME_DATA:
                SetBaseData();
                break;
            case PVP_GAME_STATE.START_EFFECT:
                // The START_EFFECT, DEAD_EFFECT and CLEAR_EFFECT states start coroutines, which
                // set the next state only when their effects finish.
                StartCoroutine(GameStartEffect());
                break;
            case PVP_GAME_STATE.SETGAME:
                SetGame();
                break;
            case PVP_GAME_STATE.START_COUNT:
                OpenStartGamePopup();
                break;
            case PVP_GAME_STATE.PLAY_FIRST:
                SetFirstGame();
                break;
            case PVP_GAME_STATE.PLAY_RE:
                SetReGame();
                break;
            case PVP_GAME_STATE.PLAY:
                PlayGame();
                break;
            case PVP_GAME_STATE.PAUSE:
                Pause();
                break;
            case PVP_GAME_STATE.DEAD:
                DeadBall();
                break;
            case PVP_GAME_STATE.DEAD_EFFECT:
                StartCoroutine(WaitEffectEnd());
                break;
            case PVP_GAME_STATE.DEAD_END:
                DeadEnd();
                break;
            case PVP_GAME_STATE.CLEAR:
                MissionClear();
                break;
            case PVP_GAME_STATE.CLEAR_EFFECT:
                StartCoroutine(GameEndEffect());
                break;
            case PVP_GAME_STATE.END_COMPLETE:
                GameEnd();
                break;
            case PVP_GAME_STATE.OUT_GAME:
                Release();
                break;
       }
    }
    #endregion

    #region << Normal Game >>

    #region << Game Init >>
    private void Init()
    {
        m_barManager.Init();
        m_dropManager.Init();
        m_ballManager.Init();
        m_wallManager.Init();

        m_blockManager.Init();
        m_monsterManager.Init();
        m_bossManager.Init();

        m_startShot.Init();
    }
    #endregion

    #region << Game Set Base Data >>
    private void SetBaseData()
    {
        m_barManager.SetBaseData();
        m_dropManager.SetBaseData();
        m_ballManager.SetBaseData();

        m_monsterManager.SetBaseData();
        m_bossManager.SetBaseData();
        
        m_dropshipManager.SetBaseData();

        MonoSingleton<UIManager>.Instance.OpenScene<UISceneInGame>();

        CommonData.SetChangePvpState(PVP_GAME_STATE.START_EFFECT);
    }
    #endregion

    #region << Start Effect >>
    /// <summary>
    /// Builds the stage's objects, monsters, bosses and blocks, waits for the block manager's start
    /// effect to finish, then advances to SETGAME.
    /// </summary>
    private System.Collections.IEnumerator GameStartEffect()
    {
        // 스테이지 셋팅

        m_objectManager.SetGame();
        m_monsterManager.SetGame();
        m_bossManager.SetGame();
        m_blockManager.SetGame();

        yield return StartCoroutine(m_blockManager.StartEffect());

        CommonData.SetChangePvpState(PVP_GAME_STATE.SETGAME);
    }
    #endregion

    #region << Game Set >>
    private void SetGame()
    {
        m_barManager.SetGame();
        m_dropManager.SetGame();
        m_ballManager.SetGame();
        m_wallManager.SetGame();

        m_dropshipManager.SetGame();

        CommonData.SetChangePvpState(PVP_GAME_STATE.START_COUNT);
    }
    #endregion

    #region << Open Start Game Popup >>
    private void OpenStartGamePopup()
    {
        // This method sets no next state, so the round waits here for PLAY_FIRST.
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPvpStartCount>(0.7f, true);
    }
    #endregion

    #region << Set First Game >>
    private void SetFirstGame()
    {
        // The first serve costs one life in both the data and the UI counters and clears active
        // items; equipped life items are applied after the start shot is armed.
        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);
        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_barManager.ResetGame();
        m_ballManager.ResetGame();

        m_startShot.StartShot();

        m_itemMananger.ApplyEquipLifeItem();
    }
    #endregion

    #region << Set Re Game >>
    private void SetReGame()
    {
        // A replay also costs one life and one clear star, but unlike the first serve it does not
        // reapply equipped life items.
        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);
        Singleton<ControlManager>.Instance.ingame.AddClearStar(-1);
        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_barManager.ResetGame();
        m_ballManager.ResetGame();

        m_startShot.StartShot();
    }
    #endregion

    #region << Play Game >>
    private void PlayGame()
    {
        Time.timeScale = 1;

        // Equipped items are applied each time PLAY is entered, and StartBallTouchUp enters PLAY
        // after every serve.
        m_itemMananger.ApplyEquipItem();
    }
    #endregion

    #region << Pause Game >>
    private void Pause()
    {
        Time.timeScale = 0;
    }
    #endregion

    #region << Dead Game >>
    private void DeadBall()
    {
        Time.timeScale = 1;

        m_ballManager.DeadGame();
        m_barManager.DeadGame();
        m_dropManager.DeadGame();

        m_dropshipManager.DeadGame();

        Singleton<ControlManager>.Instance.ingameItem.DeadGame();

        CommonData.SetChangePvpState(PVP_GAME_STATE.DEAD_EFFECT);
    }
    #endregion

    #region << Wait Effect End >>
    System.Collections.IEnumerator WaitEffectEnd()
    {
        // WaitUntil rechecks every frame until listEffect is empty, so DEAD_END never starts while
        // an effect is still listed.
        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);

        CommonData.SetChangePvpState(PVP_GAME_STATE.DEAD_END);
    }
    #endregion

    #region << Dead End >>
    private void DeadEnd()
    {
        // Example: with 1 life left, the round replays and PLAY_RE charges that life, leaving 0;
        // at 0, the PVP controller records the failure and this method sets no state.
        if(Singleton<DataManager>.Instance.ingame.life > 0)
        {
            CommonData.SetChangePvpState(PVP_GAME_STATE.PLAY_RE);
        }
        else
        {
            Singleton<ControlManager>.Instance.ingamePVP.FailMission();
        }
    }
    #endregion

    #region << Mission Clear >>
    private void MissionClear()
    {
        Time.timeScale = 1;
        EndGame();
        Singleton<ControlManager>.Instance.ingamePVP.ClearMission();
    }
    #endregion

    #region << Game End Effect >>
    System.Collections.IEnumerator GameEndEffect()
    {
        // Balls are released before the effects start. The block clear and monster clear effects
        // then play one after the other, and END_COMPLETE waits until listEffect is empty.
        m_ballManager.Release();

        yield return StartCoroutine(m_blockManager.ClearOnceEffect());
        yield return StartCoroutine(m_monsterManager.ClearEffect());

        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);

        CommonData.SetChangePvpState(PVP_GAME_STATE.END_COMPLETE);
    }
    #endregion

    #region << Open End Game Popup >>
    private void OpenEndGamePopup()
    {
    }
    #endregion

    #region << Game End Complete >>
    private void GameEnd()
    {
        // NONE opens no popup, so END_COMPLETE shows nothing.
        switch(Singleton<DataManager>.Instance.ingamePVP.result)
        {
            case GAME_RESULT.NONE:
                break;
            case GAME_RESULT.FAIL:
                MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPvpLose>(0.7f, true);
                break;
            case GAME_RESULT.CLEAR:
                MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPvpWin>(0.7f, true);
                break;
        }
    }
    #endregion

    #region << Clear Game >>
    /// <summary>
    /// Teardown for OUT_GAME: it resets items and releases every sub-manager, including the effect
    /// and object managers. Deactivating at the end also stops Update, and OnDisable unsubscribes
    /// the handlers.
    /// </summary>
    private void Release()
    {
        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_effectManager.Release();
        m_barManager.Release();
        m_dropManager.Release();
        m_ballManager.Release();
        m_wallManager.Release();

        m_blockManager.Release();
        m_objectManager.Release();
        m_monsterManager.Release();
        m_bossManager.Release();

        m_dropshipManager.Release();

        gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Called from MissionClear. Unlike Release, it leaves the effect and object managers alone and
    /// keeps the object active for the CLEAR_EFFECT coroutine that follows.
    /// </summary>
    private void EndGame()
    {
        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_barManager.EndGame();
        m_dropManager.EndGame();
        m_ballManager.EndGame();
        m_wallManager.EndGame();

        m_blockManager.EndGame();
        m_monsterManager.EndGame();
        m_bossManager.EndGame();

        m_dropshipManager.EndGame();
    }

    #region << Result >>
    private void SetResult()
    {
        // Any change to the PVP result, win or loss, starts CLEAR_EFFECT, and GameEnd later reads
        // the stored result.
        CommonData.SetChangePvpState(PVP_GAME_STATE.CLEAR_EFFECT);
    }
    #endregion

    #region << Change Life >>
    private void ChangeLife()
    {
        // Sends each life change through the PVP controller as the message type's name, a slash
        // and the count, e.g. "LIFE/2" when life drops to 2.
        Singleton<ControlManager>.Instance.ingamePVP.SendMessage($"{GPGS_RTM_MESSAGE_TYPE.LIFE}/{Singleton<DataManager>.Instance.ingame.life}");
    }
    #endregion

    #endregion

    #region << Event System >>

    // 드랍 아이템 생산
    public override void DropItem(Vector3 position, DROP_ITEM_TYPE type)
    {
        // In PVP, only ITEM drops spawn; every other drop type is discarded.
        if (type != DROP_ITEM_TYPE.ITEM)
            return;

        base.DropItem(position, type);
    }

    // 이벤트 코인 드랍
    public override void DropEventCoinItem(Vector3 position, COIN_TYPE type, HORIZON_POSITION positionType) { }

    // 이벤트 코인 획득
    public override void ApplyEventDrop(GameEventDropCoin item, COIN_TYPE coinType) { }

    #endregion

    #region << Item System >>

    // 자성 볼
    protected override void ShotMagnetBall()
    {
        // A magnet shot is refused while a magnet is already active or outside PLAY.
        if (Singleton<DataManager>.Instance.ingameItem.isMagnet || CommonData.m_pvpState != PVP_GAME_STATE.PLAY)
            return;

        base.ShotMagnetBall();
    }
    #endregion

    #region << Touch System >>
    public override void StartBallOnDrag(Vector3 position)
    {
        // Aiming and release work only while a serve is waiting in PLAY_FIRST or PLAY_RE; touches
        // in other states are ignored.
        if (CommonData.m_pvpState != PVP_GAME_STATE.PLAY_FIRST && CommonData.m_pvpState != PVP_GAME_STATE.PLAY_RE)
            return;

        base.StartBallOnDrag(position);
    }
    public override bool StartBallTouchUp(Vector3 position)
    {
        if (CommonData.m_pvpState != PVP_GAME_STATE.PLAY_FIRST && CommonData.m_pvpState != PVP_GAME_STATE.PLAY_RE)
            return false;

        // The state switches to PLAY before the base call runs, whatever that call returns.
        CommonData.SetChangePvpState(PVP_GAME_STATE.PLAY);
        return base.StartBallTouchUp(position);
    }
    #endregion
}

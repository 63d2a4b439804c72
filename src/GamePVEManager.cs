/*
 * Runs one single-player round as a state machine driven by the shared CommonData PVE state: each
 * change of that state is broadcast through an event, ChangeGameState runs the step for the new
 * state, and most steps end by setting the next one. A round goes from SET_GAME_DATA through the
 * start effect, board setup, the first ball drop and tutorials to READY_SHOT, and a touch-up on
 * the waiting ball moves it to PLAY. During PLAY, Update advances items, play time and end checks
 * each frame and slows time when the player stops touching. A lost ball goes DEAD, DEAD_EFFECT,
 * DEAD_END and then restarts with another life or ends; a clear goes CLEAR, CLEAR_EFFECT and then
 * the end popups. The listener is attached only while the object is enabled, so StartGame must
 * activate it before it sets the first state.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Events;

public class GamePVEManager : BaseGameManager
{
    /// <summary>
    /// Set by a fresh press while the no-touch check applies; while set and no finger is down, the
    /// no-touch timer runs. Cleared at each life start and when a ball is placed on the magnet.
    /// </summary>
    private bool isCheckNotouchTime;
    /// <summary>
    /// Records whether UIPopupPauseTime is open, so ShowNoTouchPopup opens it once and
    /// CloseNoTouchPopup closes it once however often each is called.
    /// </summary>
    private bool m_isShowNotouchPopup;

    public GamePVEManager()
    {

    }

    /// <summary>
    /// Sub-managers are initialised once, and the object is then deactivated, so there is no Update
    /// and no state listener until StartGame turns it back on. base.Awake still runs afterwards as
    /// an ordinary call.
    /// </summary>
    protected override void Awake()
    {
        // The HUD, its item icons and the auto item's icon are scene objects under m_objUI, and the auto
        // item's bar control sits beside this manager; nothing else places them.
        m_objUI.AddComponent<UIPveGame>();
        m_objUI.AddComponent<UIApplyItemList>();
        m_objUI.AddComponent<UIAutoIcon>();
        gameObject.AddComponent<GameAIManager>();
        // One-time setup only; per-round data is loaded later in SetBaseData and SetGame.
        Init();
        gameObject.SetActive(false);

        base.Awake();
    }

    protected override void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled manager never reacts to PVE state
        // changes.
        CommonData.m_eventChangePveState.AddListener(ChangeGameState);

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        AdManager.Instance.HideTopBanner();

        CommonData.m_eventChangePveState.RemoveListener(ChangeGameState);

        base.OnDisable();
    }

    /// <summary>
    /// Does not call base.Update; all per-frame work happens only in the PLAY state.
    /// </summary>
    protected override void Update()
    {
        if (CommonData.m_pveState == PVE_GAME_STATE.PLAY)
        {
            Singleton<ControlManager>.Instance.ingameItem.Update();
            Singleton<ControlManager>.Instance.ingame.AddPlayTime(Time.deltaTime);
            Singleton<ControlManager>.Instance.ingame.CheckEndGame();

            // Runs after the end check on every PLAY frame.
            CheckNoTouch();
        }
    }

    /// <summary>
    /// The slowdown applies only when the common AutoOn option is on and the auto item is not
    /// active; in every other case the first branch clears it. The player arms it by pressing and
    /// releasing. The timer then grows with unscaled time while no finger is down and the level has
    /// no coin-bonus mission. Any held finger, an unarmed state or a coin-bonus mission falls to
    /// the last branch, which resets everything.
    /// </summary>
    private void CheckNoTouch()
    {
        // Auto item running or option off: drop any overlay, zero the timer, restore normal speed
        // and disarm.
        if (Singleton<DataManager>.Instance.ingameItem.isAuto || !Singleton<DataManager>.Instance.common.AutoOn)
        {
            CloseNoTouchPopup();
            Singleton<ControlManager>.Instance.ingame.SetNoTouchTime(0f);
            if (Time.timeScale != 1)
            {
                Time.timeScale = 1;
            }

            isCheckNotouchTime = false;
        }
        else if (!isCheckNotouchTime && Input.GetMouseButtonDown(0))
        {
            // Arming only closes the overlay; the timer starts on the next frame when no finger is
            // down.
            isCheckNotouchTime = true;
            CloseNoTouchPopup();
        }
        else if (isCheckNotouchTime && !Input.GetMouseButton(0) && !Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.COIN_BONUS))
        {
            // Unscaled time keeps the timer running at real speed even though this branch lowers
            // Time.timeScale.
            Singleton<ControlManager>.Instance.ingame.AddNoTouchTime(Time.unscaledDeltaTime);
            // The timer is checked after it is added to. At 1.2s the overlay is at alpha 0.3 and
            // the game at 0.2 speed. At 4s the overlay is at 0.5 and the game at 0.1 speed. Once
            // it reaches 5s the overlay closes, the timer is zeroed and the pause popup opens.
            if (Singleton<DataManager>.Instance.ingame.noTouchTime < 3f)
            {
                ShowNoTouchPopup(0.3f);
                Time.timeScale = 0.2f;
            }
            else if (Singleton<DataManager>.Instance.ingame.noTouchTime < 5f)
            {
                ShowNoTouchPopup(0.5f);
                Time.timeScale = 0.1f;
            }
            else
            {
                CloseNoTouchPopup();
                Singleton<ControlManager>.Instance.ingame.SetNoTouchTime(0f);
                // This branch leaves Time.timeScale unchanged and keeps the timer armed.
                MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPause>(0.7f);
            }
        }
        else
        {
            // Reached while a finger is held, or when the check is not armed, or when a coin-bonus
            // mission is active.
            if (Time.timeScale != 1)
            {
                Time.timeScale = 1;
            }
            Singleton<ControlManager>.Instance.ingame.SetNoTouchTime(0f);
            CloseNoTouchPopup();
        }
    }

    private void ShowNoTouchPopup(float alpha)
    {
        // The backdrop alpha is set on every call, so it moves from 0.3 to 0.5 while the popup
        // stays open; only the first call opens the popup.
        MonoSingleton<UIManager>.Instance.SetBackTransparent(alpha);
        if (m_isShowNotouchPopup)
        {
            return;
        }
        m_isShowNotouchPopup = true;
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPauseTime>(alpha, false);
    }

    private void CloseNoTouchPopup()
    {
        if (!m_isShowNotouchPopup)
        {
            return;
        }
        m_isShowNotouchPopup = false;
        MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupPauseTime>();
    }

    public override void StartGame()
    {
        // The new game is prepared before activation. Activation runs OnEnable, which attaches the
        // listener that the following state change needs.
        Singleton<ControlManager>.Instance.ingame.SetNewPVEGame();
        gameObject.SetActive(true);
        CommonData.SetChangePveState(PVE_GAME_STATE.SET_GAME_DATA);
        base.StartGame();
    }

    /// <summary>
    /// Every transition first zeroes the no-touch timer, closes its overlay and restores normal
    /// speed, before the step for that state runs. Entering PAUSE therefore sets the scale to 1,
    /// and Pause then sets it to 0.
    /// </summary>
    private void ChangeGameState()
    {
        Singleton<ControlManager>.Instance.ingame.SetNoTouchTime(0f);
        CloseNoTouchPopup();
        Time.timeScale = 1;

        switch (CommonData.m_pveState)
        {
            case PVE_GAME_STATE.SET_GAME_DATA:
                SetBaseData();
                break;
            case PVE_GAME_STATE.START_EFFECT:
                StartCoroutine(GameStartEffect());
                break;
            case PVE_GAME_STATE.SETGAME:
                SetGame();
                break;
            case PVE_GAME_STATE.PLAY_FIRST:
                SetFirstGame();
                break;
            case PVE_GAME_STATE.CHECK_TUTORIAL:
                CheckTutorial();
                break;
            case PVE_GAME_STATE.PLAY_RE:
                SetReGame();
                break;
            case PVE_GAME_STATE.READY_SHOT:
                CheckShowBarGuide();
                break;
            case PVE_GAME_STATE.PLAY:
                PlayGame();
                break;
            case PVE_GAME_STATE.PAUSE:
                Pause();
                break;
            case PVE_GAME_STATE.DEAD:
                DeadBall();
                break;
            case PVE_GAME_STATE.DEAD_EFFECT:
                StartCoroutine(WaitEffectEnd());
                break;
            case PVE_GAME_STATE.DEAD_END:
                DeadEnd();
                break;
            case PVE_GAME_STATE.CLEAR:
                MissionClear();
                break;
            case PVE_GAME_STATE.CLEAR_EFFECT:
                StartCoroutine(GameEndEffect());
                break;
            case PVE_GAME_STATE.GAME_END_OPEN_POPUP:
                OpenEndGamePopup();
                break;
            case PVE_GAME_STATE.END_COMPLETE:
                GameEnd();
                break;
            case PVE_GAME_STATE.OUT_GAME:
                Release();
                break;
        }
    }

    /// <summary>
    /// Covers the bar, drop, ball, wall, block, monster and boss managers and the start shot. The
    /// dropship, object and effect managers are not initialised here.
    /// </summary>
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

    /// <summary>
    /// Loads per-round data into the sub-managers, opens the in-game scene and moves on to the
    /// start effect.
    /// </summary>
    private void SetBaseData()
    {
        m_barManager.SetBaseData();
        m_dropManager.SetBaseData();
        m_ballManager.SetBaseData();
        m_monsterManager.SetBaseData();
        m_bossManager.SetBaseData();
        m_dropshipManager.SetBaseData();

        MonoSingleton<UIManager>.Instance.OpenScene<UISceneInGame>();

        CommonData.SetChangePveState(PVE_GAME_STATE.START_EFFECT);
    }

    private void OpenStartGamePopup()
    {
        // Shown over a 0.59 backdrop while the block start effect plays.
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTarget>(0.59f, true);
    }

    /// <summary>
    /// The board (blocks, monsters, objects, boss) is placed before the popup and effect. The state
    /// stays START_EFFECT until the block effect coroutine finishes, and only then does SETGAME
    /// follow.
    /// </summary>
    private IEnumerator GameStartEffect()
    {
        m_blockManager.SetGame();
        m_monsterManager.SetGame();
        m_objectManager.SetGame();
        m_bossManager.SetGame();

        OpenStartGamePopup();
        yield return StartCoroutine(m_blockManager.StartEffect());

        CommonData.SetChangePveState(PVE_GAME_STATE.SETGAME);
    }

    /// <summary>
    /// Sets up the playing pieces once the board effect is done, then moves on to the first life.
    /// </summary>
    private void SetGame()
    {
        m_barManager.SetGame();
        m_dropManager.SetGame();
        m_ballManager.SetGame();
        m_wallManager.SetGame();
        m_dropshipManager.SetGame();

        CommonData.SetChangePveState(PVE_GAME_STATE.PLAY_FIRST);
    }

    /// <summary>
    /// The first life's start. It disarms the no-touch check, charges one life on both the data and
    /// UI counters, resets item state and the bar and ball, and drops the start shot. Only after
    /// the life is charged is the equipped life item applied. Tutorials follow.
    /// </summary>
    private void SetFirstGame()
    {
        isCheckNotouchTime = false;

        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);

        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_barManager.ResetGame();
        m_ballManager.ResetGame();

        m_startShot.StartShot(); // 시작 지점 낙하

        m_itemMananger.ApplyEquipLifeItem();

        CommonData.SetChangePveState(PVE_GAME_STATE.CHECK_TUTORIAL);
    }

    /// <summary>
    /// At most one tutorial is shown per entry: the first unfinished one in the order below. The
    /// first-stage tutorial is not tied to any mission type; each of the others also needs its
    /// mission type in the current level. While a tutorial popup is open the state stays
    /// CHECK_TUTORIAL, and the completion callback then moves to READY_SHOT. With nothing to show,
    /// READY_SHOT follows at once.
    /// </summary>
    private void CheckTutorial()
    {
        if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_FIRST_STAGE))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_FIRST_STAGE);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_FIRST_STAGE);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_GAME_COIN) && Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.COIN_BONUS))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_COIN);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_COIN);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else if(!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_GAME_METEOR) && Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.METEOR))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_METEOR);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_METEOR);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_GAME_MONSTER) && Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.MONSTER))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_MONSTER);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_MONSTER);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_GAME_RESCUE) && Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.RESCUE))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_RESCUE);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_RESCUE);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_GAME_PASSWORD) && Singleton<ControlManager>.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.PASSWORD))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_PASSWORD);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_GAME_PASSWORD);
            Singleton<ControlManager>.Instance.tutorial.SetOnComplete(() =>
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
            });
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else
        {
            CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
        }
    }

    /// <summary>
    /// Runs on entering READY_SHOT and does not change state; play begins only when
    /// StartBallTouchUp sees a touch-up. Each guide is tied to stages 1, 2 and 3 by fixed numbers,
    /// whatever level is being played. Unlike CheckTutorial it does not call SetTutorial. The 0.01
    /// backdrop is almost fully transparent.
    /// </summary>
    private void CheckShowBarGuide()
    {
        if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_1) && Singleton<DataManager>.Instance.stage.GetLevelData(1).saveData.state != STAGE_STATE.CLEAR)
        {
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_1);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialBar>(0.01f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_2) && Singleton<DataManager>.Instance.stage.GetLevelData(2).saveData.state != STAGE_STATE.CLEAR)
        {
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_2);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialBar>(0.01f);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_3) && Singleton<DataManager>.Instance.stage.GetLevelData(3).saveData.state != STAGE_STATE.CLEAR)
        {
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_BAR_GUIDE_3);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialBar>(0.01f);
        }
    }

    /// <summary>
    /// Starts a later life. Like SetFirstGame it charges one life, but it also removes one clear
    /// star, skips the equipped life item and tutorials, and goes straight to READY_SHOT.
    /// </summary>
    private void SetReGame()
    {
        isCheckNotouchTime = false;

        Singleton<ControlManager>.Instance.ingame.AddLife(-1);
        Singleton<ControlManager>.Instance.ingame.AddUILife(-1);
        Singleton<ControlManager>.Instance.ingame.AddClearStar(-1);

        Singleton<ControlManager>.Instance.ingameItem.ResetData();

        m_barManager.ResetGame();
        m_ballManager.ResetGame();

        m_startShot.StartShot(); // 시작 지점 낙하

        CommonData.SetChangePveState(PVE_GAME_STATE.READY_SHOT);
    }

    /// <summary>
    /// Runs on every entry into PLAY, so equipped items are applied each time the state becomes
    /// PLAY.
    /// </summary>
    private void PlayGame()
    {
        Time.timeScale = 1.0f;

        m_itemMananger.ApplyEquipItem();
    }

    private void Pause()
    {
        // Freezes scaled time. Update also stops its PLAY-only work, and WaitForSeconds waits
        // stall until another state restores the scale.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Ends only this life's ball, bar, drops, dropship and item effects. Blocks, monsters and the
    /// boss are left as they are for the next life.
    /// </summary>
    private void DeadBall()
    {
        Time.timeScale = 1f;
        m_ballManager.DeadGame();
        m_barManager.DeadGame();
        m_dropManager.DeadGame();
        m_dropshipManager.DeadGame();
        Singleton<ControlManager>.Instance.ingameItem.DeadGame();

        CommonData.SetChangePveState(PVE_GAME_STATE.DEAD_EFFECT);
    }

    private IEnumerator WaitEffectEnd()
    {
        // Polls each frame until the shared effect list is empty, so DEAD_END waits for every
        // running effect.
        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);
        CommonData.SetChangePveState(PVE_GAME_STATE.DEAD_END);
    }

    /// <summary>
    /// Returns without changing state when CheckEndGameBeforeRestart reports true. With lives left,
    /// the next life starts.
    /// </summary>
    private void DeadEnd()
    {
        if (Singleton<ControlManager>.Instance.ingame.CheckEndGameBeforeRestart())
        {
            return;
        }
        if (Singleton<DataManager>.Instance.ingame.life > 0)
        {
            CommonData.SetChangePveState(PVE_GAME_STATE.PLAY_RE);
        }
        else
        {
            // && binds tighter than ||, so this reads (ad revivals ≥ 1 and coin revivals ≥ 1) or
            // either mission is coin bonus. With 1 ad revival, 0 coin revivals and no coin-bonus
            // mission, the continue popup opens instead, and the state stays DEAD_END while it is
            // shown.
            if (Singleton<DataManager>.Instance.ingame.revivalAdCount >= 1 && Singleton<DataManager>.Instance.ingame.revivalCoinCount >= 1 ||
                Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
            {
                Singleton<ControlManager>.Instance.ingame.EndGame(); 
                CommonData.SetChangePveState(PVE_GAME_STATE.GAME_END_OPEN_POPUP);
            }
            else
            {
                MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupContinue>(0.7f);
            }
        }
    }

    /// <summary>
    /// Stops every sub-manager through the local EndGame, then records the end and the stage clear,
    /// before the clear effects play.
    /// </summary>
    private void MissionClear()
    {
        Time.timeScale = 1.0f;
        EndGame();

        Singleton<ControlManager>.Instance.ingame.EndGame();
        Singleton<ControlManager>.Instance.stage.ClearLevel();

        CommonData.SetChangePveState(PVE_GAME_STATE.CLEAR_EFFECT);
    }

    /// <summary>
    /// The steps run one after another: block clear effect, then monster clear effect, then an
    /// empty effect list, then 0.5s of scaled time, which runs at normal speed because the
    /// transition reset it to 1.
    /// </summary>
    private IEnumerator GameEndEffect()
    {
        yield return StartCoroutine(m_blockManager.ClearEffect());
        yield return StartCoroutine(m_monsterManager.ClearEffect());
        yield return new WaitUntil(() => Singleton<DataManager>.Instance.ingame.listEffect.Count == 0);
        yield return new WaitForSeconds(0.5f);

        CommonData.SetChangePveState(PVE_GAME_STATE.GAME_END_OPEN_POPUP);
    }

    /// <summary>
    /// Reached from both the clear path and the out-of-lives path. A clear or a coin-bonus time-out
    /// opens a popup and the state stays put; every other result goes straight to END_COMPLETE.
    /// </summary>
    private void OpenEndGamePopup()
    {
        if (Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.CLEAR)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupCompleteTarget>(0.7f);
        }
        else if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            if (Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.FAIL_TIME_OUT)
            {
                MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTimeOut>(0.7f);
            }
            else
            {
                CommonData.SetChangePveState(PVE_GAME_STATE.END_COMPLETE);
            }
        }
        else
        {
            CommonData.SetChangePveState(PVE_GAME_STATE.END_COMPLETE);
        }
    }

    /// <summary>
    /// Coin-bonus levels always get the coin stage popup, whatever the result. Otherwise only FAIL
    /// and CLEAR open a popup; NONE and any other result open nothing.
    /// </summary>
    private void GameEnd()
    {
        if (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupCoinStageClear>(0.7f);
        }
        else
        {
            switch (Singleton<DataManager>.Instance.ingame.result)
            {
                case GAME_RESULT.NONE:

                    break;
                case GAME_RESULT.FAIL:
                    MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupStageFail>(0.7f);
                    break;
                case GAME_RESULT.CLEAR:
                    MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupStageClear>(0.7f);
                    break;
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// Runs on OUT_GAME. It releases every sub-manager, including the object and effect managers,
    /// then deactivates the object. OnDisable then hides the banner and detaches the listener, so
    /// state changes are ignored until the next StartGame.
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

    /// <summary>
    /// Stops play in each piece at a clear. The object and effect managers are left out here,
    /// unlike in Release.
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

    public override void ApplyEventDrop(GameEventDropCoin item, COIN_TYPE coinType)
    {
        // Coin drops arriving in any state other than PLAY, such as DEAD_EFFECT or CLEAR_EFFECT,
        // are discarded.
        if (CommonData.m_pveState != PVE_GAME_STATE.PLAY)
        {
            return;
        }
        base.ApplyEventDrop(item, coinType);
    }

    public override void GetDropItem(GameDropItemData itemData)
    {
        // As with coins, item pickups count only during PLAY.
        if (CommonData.m_pveState != PVE_GAME_STATE.PLAY)
        {
            return;
        }
        base.GetDropItem(itemData);
    }

    public override void MagnetBall(GameBallItem ballItem, Vector2 direction, bool isShowDirectionLine)
    {
        // Disarms the no-touch check, so the last branch of CheckNoTouch keeps the timer at zero
        // until the next press.
        isCheckNotouchTime = false;
        base.MagnetBall(ballItem, direction, isShowDirectionLine);
    }

    protected override void ShotMagnetBall()
    {
        // Ignored while the magnet item is active or outside PLAY.
        if (Singleton<DataManager>.Instance.ingameItem.isMagnet || CommonData.m_pveState != PVE_GAME_STATE.PLAY)
        {
            return;
        }
        base.ShotMagnetBall();
    }

    public override void StartBallOnDrag(Vector3 position)
    {
        // Aiming the starting ball is accepted only while it waits in READY_SHOT.
        if (CommonData.m_pveState != PVE_GAME_STATE.READY_SHOT)
        {
            return;
        }
        base.StartBallOnDrag(position);
    }

    public override bool StartBallTouchUp(Vector3 position)
    {
        if (CommonData.m_pveState != PVE_GAME_STATE.READY_SHOT)
        {
            return false;
        }
        // The state becomes PLAY before base handles the release. A touch-up in any other state
        // returns false and does nothing.
        CommonData.SetChangePveState(PVE_GAME_STATE.PLAY);
        return base.StartBallTouchUp(position);
    }
}

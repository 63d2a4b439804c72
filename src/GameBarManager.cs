/*
 * Owns the single pooled bar and connects touch input to it. Init wires the TouchManager
 * callbacks, SetGame or ResetGame pops a bar if none is held and resets it, and DeadGame or
 * EndGame push it back to the pool. Drag input moves the bar and an on-screen touch controller
 * only while the PVE or PVP state is PLAY, and touch-up releases magnet balls through the active
 * game manager. Balls held by the magnet are parented to the bar and tracked, so their height
 * follows the big-ball item and the bar's limits keep them within ±3.5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBarManager : MonoBehaviour {
    public TouchManager m_touchManager;
    public GameObject m_objTouch;
    public Transform m_transTouchController;

    /// <summary>
    /// Null between Release and the next CreateBar; MoveBar, AddMagnetBall and CalculateMaxMoveBar
    /// assume it is set.
    /// </summary>
    private GameBarItem m_barItem;
    private IEffect endEffect;
    private List<GameBallItem> m_listMagnetBall = new List<GameBallItem>();


    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBigBall.AddListener(ChangeBigBall);
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBigBall.RemoveListener(ChangeBigBall);
    }

    /// <summary>
    /// Must run before touches arrive, as the touch callbacks are wired only here.
    /// </summary>
    public void Init() {
        m_touchManager.SetDownAction(OnTouchDown);
        m_touchManager.SetDragAction(OnDrag);
        m_touchManager.SetUpAction(OnTouchUp);
    }

    /// <summary>
    /// Scales the whole manager so a map width of 9 gives scale 1; e.g. width 12 gives 9 / 12 =
    /// 0.75.
    /// </summary>
    public void SetBaseData() {
        m_objTouch.SetActive(false);
        SetSize();
    }

    public void SetGame() {
        m_objTouch.SetActive(true);

        CreateBar();
        ResetBar();
    }

    public void ResetGame() {
        CreateBar();
        ResetBar();
    }

    public void DeadGame() {
        StartCoroutine(ShowEndEffect());
    }

    public void EndGame() {
        Release();
    }

    public void Release() {
        if (m_barItem != null) {
            MonoSingleton<PoolingManager>.Instance.PushItem<GameBarItem>(m_barItem);
        }
        m_barItem = null;
    }

    /// <summary>
    /// The ball becomes a child of the bar so it moves with it; its local y is then set and the
    /// limits recomputed with it included.
    /// </summary>
    public void AddMagnetBall(GameBallItem ballItem) {
        ballItem.transform.SetParent(m_barItem.transform);
        m_listMagnetBall.Add(ballItem);

        SetBallPosition(ballItem);
        CalculateMaxMoveBar();
    }

    private void SetBallPosition(GameBallItem ballItem) {
        Vector3 posi = ballItem.transform.localPosition;
        posi.y = (Singleton<DataManager>.Instance.ingameItem.isBigBall) ? 0.55f : 0.35f;

        ballItem.transform.localPosition = posi;
    }

    private void ChangeBigBall() {
        foreach (GameBallItem item in m_listMagnetBall) {
            SetBallPosition(item);
        }
    }

    /// <summary>
    /// The balls are not reparented here; clearing the list resets the limits to ±3.5.
    /// </summary>
    public void RemoveMagnetBall() {
        m_listMagnetBall.Clear();
        
        CalculateMaxMoveBar();
    }

    /// <summary>
    /// For each held ball, narrows the side of the range it sits on so the ball plus a 0.175 margin
    /// stays within ±3.5; e.g. a ball 0.5 right of the bar centre gives maxX = 3.5 - 0.675 = 2.825,
    /// and one 0.5 left gives minX = -2.825.
    /// </summary>
    private void CalculateMaxMoveBar() {
        float minX = -3.5f;
        float maxX = 3.5f;

        for (int i = 0, iMax = m_listMagnetBall.Count; i < iMax; i++) {
            Transform ballTrans = m_listMagnetBall[i].transform;
            if (ballTrans.localPosition.x > 0f) {
                float targetX = 3.5f - ((ballTrans.position.x - m_barItem.transform.position.x) + 0.175f);
                maxX = Mathf.Min(maxX, targetX);
            } else {
                float targetX = -3.5f - (ballTrans.position.x - m_barItem.transform.position.x - 0.175f);
                minX = Mathf.Max(minX, targetX);
            }
        }

        m_barItem.SetLimitMovePosiX(minX, maxX);
    }

    /// <summary>
    /// Waits for the bar's three-blink effect, which also returns its bullets, then plays the
    /// explosion sound and effect at the bar's x and y with z 60 before releasing the bar.
    /// </summary>
    private IEnumerator ShowEndEffect() {
        Singleton<ControlManager>.Instance.ingame.AddEffect(endEffect);

        yield return StartCoroutine(m_barItem.ShowStartEffect());

        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BAR_EXPLOSION);

        Vector3 posi = m_barItem.transform.position;
        posi.z = 60f;
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBarEffect(posi);

        Release();
        Singleton<ControlManager>.Instance.ingame.RemoveEffect(endEffect);
    }

    /// <summary>
    /// Keeps a bar that is already held, so repeated SetGame or ResetGame calls never pop a second
    /// one.
    /// </summary>
    private void CreateBar() {
        if (m_barItem == null) {
            m_barItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameBarItem>();
            m_barItem.transform.SetParent(transform);
            m_barItem.transform.position = new Vector3(0f, -4.125f, 400f);
            m_barItem.transform.localEulerAngles = Vector3.zero;
            m_barItem.transform.localScale = Vector3.one;
        }
    }

    private void SetSize() {
        transform.localScale = new Vector3(9f / Singleton<DataManager>.Instance.ingame.mapWidth, 9f / Singleton<DataManager>.Instance.ingame.mapWidth, 1f);
    }

    private void ResetBar() {
        m_barItem.ResetBar();
        MoveBar(Vector3.zero);
    }

    /// <summary>
    /// The same PLAY check guards down, drag and up, so touches in any other game state are
    /// ignored.
    /// </summary>
    private void OnTouchDown() {
        if ((!Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PLAY) ||
            (Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY)) {
            m_objTouch.SetActive(true);
        }
    }

    private void OnDrag(Vector3 touchPosition) {
        if ((!Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PLAY) ||
            (Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY)) {
            MoveBar(touchPosition);
        }
    }

    private void OnTouchUp(Vector3 touchPosition) {
        if ((!Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pveState == PVE_GAME_STATE.PLAY) ||
            (Singleton<DataManager>.Instance.ingame.isPVP && CommonData.m_pvpState == PVP_GAME_STATE.PLAY)) {
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().TouchUp();
            m_objTouch.SetActive(false);
        }
    }

    public void MoveBar(Vector3 touchPosition) {
        m_barItem.MoveBar(touchPosition);
        MoveTouchController(touchPosition);
    }

    /// <summary>
    /// The controller follows the touch horizontally but is pinned to local y -0.85 and z 0.
    /// </summary>
    private void MoveTouchController(Vector3 touchPosition) {
        m_transTouchController.position = touchPosition;
        Vector3 posi = m_transTouchController.localPosition;
        posi.y = -0.85f;
        posi.z = 0f;

        m_transTouchController.localPosition = posi;
    }
}

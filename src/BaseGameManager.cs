/*
 * Acts as the hub that game objects call into: each public handler forwards a collision, drop,
 * ball or touch event to one of the inspector-assigned sub-managers, and derived classes can
 * override any handler. The only state it holds is those references plus the UI and in-game roots.
 * OnEnable and OnDisable switch the roots on and off together with the magnet-release listener.
 * Magnet handling spans two managers: MagnetBall hands a ball to both the ball manager and the bar
 * manager, and ShotMagnetBall or TouchUp releases from both in the same order.
 */
using UnityEngine;

public class BaseGameManager : MonoBehaviour {
    public GameBarManager m_barManager;
    public GameDropManager m_dropManager;
    public GameBallManager m_ballManager;
    public GameWallManager m_wallManager;
    public GameBlockManager m_blockManager;
    public GameObjectManager m_objectManager;
    public GameMonsterManager m_monsterManager;
    public GameBossManager m_bossManager;
    public GameEffectManager m_effectManager;
    public GameStartShot m_startShot;
    public DropshipManager m_dropshipManager;
    public GameItemManager m_itemMananger;

    public GameObject m_objUI;
    public GameObject m_objIngame;


    protected virtual void Awake() {

    }

    protected virtual void OnEnable() {
        // Adding here and removing in OnDisable keeps one ShotMagnetBall listener while enabled;
        // an override that skips base.OnEnable leaves the magnet item event with nothing to
        // release held balls.
        Singleton<DataManager>.Instance.ingameItem.eventChangeMagnet.AddListener(ShotMagnetBall);
        m_objUI.gameObject.SetActive(true);
        m_objIngame.SetActive(true);
    }

    protected virtual void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeMagnet.RemoveListener(ShotMagnetBall);
        m_objUI.gameObject.SetActive(false);
        m_objIngame.SetActive(false);
    }

    protected virtual void Update() {

    }

    public virtual void StartGame() {

    }

    public virtual void CollisionBlock(BaseBlockData blockData, COLLISION_TYPE collisionType) {
        m_blockManager.CollisionBlock(blockData, collisionType);
    }

    public virtual void CollisionCoin(GameCoinData coinData) {
        m_blockManager.CollisionCoin(coinData);
    }

    public virtual void CollisionMeteor(GameMeteorData meteorData) {
        m_objectManager.CollisionMeteor(meteorData);
    }

    public virtual void CollisionPassword(GamePasswordData passwordData) {
        m_objectManager.CollisionPassword(passwordData);
    }

    public virtual void CollisionRescue(GameRescueData rescueData, COLLISION_TYPE collisionType) {
        m_objectManager.CollisionRescue(rescueData, collisionType);
    }

    public virtual void DropItem(Vector3 position, DROP_ITEM_TYPE type) {
        m_dropManager.AddDropItem(position, type);
    }

    public virtual void DropEventCoinItem(Vector3 position, COIN_TYPE type, HORIZON_POSITION positionType) {
        m_dropManager.AddEventCoinItem(position, type, positionType);
    }

    public virtual void ApplyEventDrop(GameEventDropCoin item, COIN_TYPE coinType) {
        m_itemMananger.GetCoinItem(item.transform.position, coinType);
    }

    public virtual void GetDropItem(GameDropItemData itemData) {
        m_itemMananger.ApplyDropItem(itemData);
    }

    public virtual void ShotBall(Vector2 direction) {
        m_ballManager.ShotBall(direction);
    }

    public virtual void CrashEndLine(GameBallData ballData) {
        m_ballManager.CollisionEndLine(ballData);
    }

    /// <summary>
    /// Both managers must receive the ball: the ball manager keeps it for the later shot, while the
    /// bar manager parents it to the bar and narrows the bar's range so the carried ball stays
    /// within ±3.5.
    /// </summary>
    public virtual void MagnetBall(GameBallItem ballItem, Vector2 direction, bool isShowDirectionLine) {
        m_ballManager.AddMagnetBall(ballItem, direction, isShowDirectionLine);
        m_barManager.AddMagnetBall(ballItem);
    }

    /// <summary>
    /// Called by the eventChangeMagnet listener; shoots the held balls, then clears the bar's list
    /// so its movement limits return to ±3.5.
    /// </summary>
    protected virtual void ShotMagnetBall() {
        m_ballManager.ShotMagnetBall();
        m_barManager.RemoveMagnetBall();
    }

    /// <summary>
    /// Clamps the aim x to ±3.5 with y fixed at 1, so the aiming line leans at most about 74
    /// degrees from vertical; e.g. a drag at x = 5 aims along (3.5, 1), and one at x = -2 along
    /// (-2, 1). The bar gets the unclamped position and applies its own limits.
    /// </summary>
    public virtual void StartBallOnDrag(Vector3 position) {
        float targetX = 0f;
        if (position.x > 0f) {
            targetX = Mathf.Min(position.x, 3.5f);
        } else {
            targetX = Mathf.Max(position.x, -3.5f);
        }
        m_ballManager.ChangeBallDirectionLine(new Vector2(targetX, 1f));

        m_barManager.MoveBar(position);
    }

    /// <summary>
    /// Releases held balls through TouchUp and always returns true in this base version.
    /// </summary>
    public virtual bool StartBallTouchUp(Vector3 position) {
        TouchUp();
        return true;
    }

    public virtual void MoveBar(Vector3 position) {
        m_barManager.MoveBar(position);
    }

    /// <summary>
    /// GameBarManager calls this on touch-up through the active game manager, so every touch
    /// release shoots any balls held on the bar.
    /// </summary>
    public virtual void TouchUp() {
        m_ballManager.ShotMagnetBall();
        m_barManager.RemoveMagnetBall();
    }

    /// <summary>
    /// Always requests the generic ITEM drop type; DropItem lets callers choose the type.
    /// </summary>
    public virtual void CreateDropItem(Vector3 position) {
        m_dropManager.AddDropItem(position, DROP_ITEM_TYPE.ITEM);
    }

    public virtual void CreateDropshipItem(Vector3 position) {
        m_dropManager.AddDropshipItem(position);
    }

    public virtual void CreateMonster(MONSTER_TYPE type, Vector3 position) {
        m_monsterManager.CreateMonster(type, position);
    }

    public virtual void BreakMonster(GameMonsterData monsterData) {
        m_monsterManager.BreakMonster(monsterData);
    }

    public virtual void BreakBoss(GameBossData bossData) {
        m_bossManager.BreakBoss(bossData);
    }
}

/*
 * Drives the player's bar: FixedUpdate eases the rigidbody toward a target set by MoveBar, and
 * listeners on the shared in-game item data resize the bar, toggle the gun, fade the sprites and
 * fire bullets. ResetBar re-applies every item state from DataManager, recentres the bar and
 * starts a blink that also returns live bullets to the pool. Bullets are popped from
 * PoolingManager, tracked in m_listBulletItem and pushed back through RemoveBullet, which is also
 * handed to each bullet as its action. Resize and gun recoil run as coroutines whose handles are
 * stopped before a restart, so only one of each runs at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;

public class GameBarItem : MonoBehaviour {
    public GameObject m_objGun;
    public GameObject m_objHighlight;
    public SpriteRenderer m_spriteShotLeft;
    public SpriteRenderer m_spriteShotRight;
    public SpriteRenderer m_spriteBar;
    public SpriteRenderer m_spriteBarShadow;
    public BoxCollider2D m_boxCollider2D;
    public Rigidbody2D rigi2D;
    public GameLaser m_laser;

    /// <summary>
    /// Bullets currently out of the pool; RemoveBullet keeps this list and PoolingManager in step.
    /// </summary>
    private List<GameBulletItem> m_listBulletItem = new List<GameBulletItem>();

    /// <summary>
    /// currentPosi is the eased position sent to the rigidbody each physics step; targetPosi is
    /// where MoveBar last asked the bar to go.
    /// </summary>
    private Vector3 currentPosi;
    private Vector3 targetPosi;
    /// <summary>
    /// Default limits; GameBarManager narrows them through SetLimitMovePosiX while balls sit on the
    /// bar.
    /// </summary>
    private float m_limitMoveMaxX = 3.5f;
    private float m_limitMoveMinX = -3.5f;
    private Coroutine m_coroutineSize;
    private Coroutine m_coroutineShotAnimation;

    /// <summary>
    /// Bar width at size 0; each BAR_SIZE_TYPE step adds 20% of it.
    /// </summary>
    private readonly float m_normalBarSize = 2.1f;
    /// <summary>
    /// Muzzle offset from the bar centre at size 0; each size step adds 40% of it.
    /// </summary>
    private readonly float m_gunShotPosiX = 0.55f;

    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBarSize.AddListener(SetBarSize);
        Singleton<DataManager>.Instance.ingameItem.eventChangeShotBullet.AddListener(SetGun);
        Singleton<DataManager>.Instance.ingameItem.eventChangeTransparent.AddListener(SetTransparent);
        Singleton<DataManager>.Instance.ingameItem.eventShotBullet.AddListener(ShotBullet);
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBarSize.RemoveListener(SetBarSize);
        Singleton<DataManager>.Instance.ingameItem.eventChangeShotBullet.RemoveListener(SetGun);
        Singleton<DataManager>.Instance.ingameItem.eventChangeTransparent.RemoveListener(SetTransparent);
        Singleton<DataManager>.Instance.ingameItem.eventShotBullet.RemoveListener(ShotBullet);
    }

    /// <summary>
    /// The item setters read the current DataManager state before the bar is recentred and blinked,
    /// so a bar reused from the pool does not keep a previous round's size, gun or transparency.
    /// </summary>
    public void ResetBar() {
        m_laser.ResetLaser();
        SetBarSize();
        SetGun();
        SetTransparent();
        SetStartPosition();
        StartCoroutine(ShowStartEffect());
    }

    private void ResetItem() {
        // Always takes the head of the list because RemoveBullet removes from it; a foreach over
        // the same list would throw once it changes.
        while (m_listBulletItem.Count > 0) {
            RemoveBullet(m_listBulletItem[0]);
        }
    }

    private void SetStartPosition() {
        currentPosi = new Vector3(0f, -4.125f, 400f);
        // Setting both positions equal stops FixedUpdate from easing toward a target left over
        // from before the reset.
        targetPosi = new Vector3(0f, -4.125f, 400f);

        transform.position = currentPosi;
        rigi2D.MovePosition(currentPosi);
    }

    public void MoveBar(Vector2 movePosition) {
        movePosition.y = -4.125f;
        // The touch x is scaled by 1.3 and mirrored while the reverse item is on; e.g. x = 2 gives
        // 2.6, or -2.6 reversed, and x = 3 gives 3.9, which the default limits clamp to 3.5. Y is
        // pinned to the bar line.
        movePosition.x *= 1.3f * (Singleton<DataManager>.Instance.ingameItem.isReverse ? -1 : 1);

        movePosition.x = Mathf.Max(movePosition.x, m_limitMoveMinX);
        movePosition.x = Mathf.Min(movePosition.x, m_limitMoveMaxX);

        // Only the target changes here; the bar reaches it over the following physics steps.
        targetPosi = movePosition;
    }

    public void SetLimitMovePosiX(float minX, float maxX) {
        m_limitMoveMinX = minX;
        m_limitMoveMaxX = maxX;
    }

    private void FixedUpdate() {
        // Each physics step covers half the remaining distance, e.g. from 0 toward 2: 1, 1.5,
        // 1.75, so the bar closes in quickly and updates stop once the positions compare equal.
        if (currentPosi != targetPosi) {
            currentPosi = Vector2.Lerp(currentPosi, targetPosi, 0.5f);
            rigi2D.MovePosition(currentPosi);
        }
    }

    /// <summary>
    /// Blinks the bar three times, 0.15 s off and 0.15 s on each, about 0.9 s in all, with the
    /// highlight hidden; GameBarManager also waits on this before the explosion when the game is
    /// lost.
    /// </summary>
    public IEnumerator ShowStartEffect() {
        ResetItem();

        WaitForSeconds wfs = new WaitForSeconds(0.15f);
        int count = 3;

        m_objHighlight.SetActive(false);

        while (count > 0) {
            m_spriteBarShadow.gameObject.SetActive(false);
            m_spriteBar.gameObject.SetActive(false);
            yield return wfs;
            m_spriteBarShadow.gameObject.SetActive(true);
            m_spriteBar.gameObject.SetActive(true);
            yield return wfs;
            count--;
        }

        m_objHighlight.SetActive(true);
    }

    /// <summary>
    /// Each shot restarts the recoil animation and spawns two bullets, one at each muzzle sprite,
    /// parented to the bar with RemoveBullet registered as their action.
    /// </summary>
    private void ShotBullet() {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.SHOT_BULLET);

        if (m_coroutineShotAnimation != null) {
            StopCoroutine(m_coroutineShotAnimation);
        }
        m_coroutineShotAnimation = StartCoroutine(PlayGunAnimation());

        for (int i = 0; i < 2; i++) {
            GameBulletItem go = MonoSingleton<PoolingManager>.Instance.PopItem<GameBulletItem>();
            go.transform.SetParent(transform);
            go.transform.position = (i == 0) ? m_spriteShotLeft.transform.position : m_spriteShotRight.transform.position;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetAction(RemoveBullet);
            go.ShowBullet();

            m_listBulletItem.Add(go);
        }
    }

    private void RemoveBullet(GameBulletItem bulletItem) {
        MonoSingleton<PoolingManager>.Instance.PushItem<GameBulletItem>(bulletItem);
        m_listBulletItem.Remove(bulletItem);
    }

    private void SetBarSize() {
        // Stopping the running resize first means the new coroutine lerps from whatever size the
        // bar had reached.
        if (m_coroutineSize != null) {
            StopCoroutine(m_coroutineSize);
        }
        m_coroutineSize = StartCoroutine(ChangeBarSize());
    }

    private IEnumerator ChangeBarSize() {
        BAR_SIZE_TYPE size = Singleton<DataManager>.Instance.ingameItem.barSize;
        m_objHighlight.SetActive(false);

        float changeTime = 0f;
        float currentBarSizeX = m_spriteBar.size.x;
        // Sprite and collider share one target; e.g. enum value 2 gives 2.1 × 1.4 = 2.94, and the
        // muzzles move to 0.55 × 1.8 = 0.99.
        float targetSizeX = m_normalBarSize * (1 + (int)size * 0.2f);

        float currentColliderSizeX = m_boxCollider2D.size.x;
        float targetColliderSizeX = m_normalBarSize * (1 + (int)size * 0.2f);

        float currentShotPosiX = m_spriteShotRight.transform.localPosition.x;
        float targetShotPosiX = m_gunShotPosiX * (1 + (int)size * 0.4f);
        // Runs about 0.2 s (deltaTime × 5); the last step may pass 1, but Mathf.Lerp clamps t, so
        // sizes end on target, and the muzzles are set exactly again after the loop.
        while (changeTime < 1f) {
            changeTime += Time.deltaTime * 5f;

            float barX = Mathf.Lerp(currentBarSizeX, targetSizeX, changeTime);
            m_spriteBar.size = new Vector2(barX, 0.32f);
            m_spriteBarShadow.size = new Vector2(barX, 0.32f);

            m_boxCollider2D.size = new Vector2(Mathf.Lerp(currentColliderSizeX, targetColliderSizeX, changeTime), 0.32f);

            m_spriteShotLeft.transform.localPosition = new Vector3(Mathf.Lerp(currentShotPosiX, targetShotPosiX, changeTime) * -1f, 0f, 0f);
            m_spriteShotRight.transform.localPosition = new Vector3(Mathf.Lerp(currentShotPosiX, targetShotPosiX, changeTime), 0f, 0f);
            yield return null;
        }

        m_spriteShotLeft.transform.localPosition = new Vector3(targetShotPosiX * -1f, 0f, 0f);
        m_spriteShotRight.transform.localPosition = new Vector3(targetShotPosiX, 0f, 0f);
        m_objHighlight.SetActive(true);
        m_coroutineSize = null;
    }

    private void SetTransparent() {
        // Transparent mode drops alpha to 0.1 on all four sprites; the collider is left unchanged.
        Color color = (Singleton<DataManager>.Instance.ingameItem.isTransparent) ? new Color(1, 1, 1, 0.1f) : Color.white;

        m_spriteBar.color = color;
        m_spriteBarShadow.color = color;
        m_spriteShotLeft.color = color;
        m_spriteShotRight.color = color;
    }

    private void SetGun() {
        m_objGun.SetActive(Singleton<DataManager>.Instance.ingameItem.isShotBullet);
    }

    /// <summary>
    /// Recoil: the gun drops from local y 0.35 to 0.3 and back, each half taking about 0.1 s, and
    /// ends exactly at 0.35.
    /// </summary>
    private IEnumerator PlayGunAnimation() {
        float time = 0f;

        m_objGun.transform.localPosition = new Vector3(0f, 0.35f, 0f);

        while (time < 1f) {
            time += Time.deltaTime * 10f;
            m_objGun.transform.localPosition = Vector3.Lerp(new Vector3(0f, 0.35f, 0f), new Vector3(0f, 0.3f, 0f), time);
            yield return null;
        }

        time = 0f;
        while (time < 1f) {
            time += Time.deltaTime * 10f;
            m_objGun.transform.localPosition = Vector3.Lerp(new Vector3(0f, 0.3f, 0f), new Vector3(0f, 0.35f, 0f), time);
            yield return null;
        }

        m_objGun.transform.localPosition = new Vector3(0f, 0.35f, 0f);
        m_coroutineShotAnimation = null;
    }
}

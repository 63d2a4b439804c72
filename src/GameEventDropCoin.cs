/*
 * A pooled physics coin that gets a random kick when it spawns, carries a pooled coin sprite and
 * shadow as children, and is collected when it touches the bar or discarded when it hits the
 * deadline. In both cases Release returns the two children to the pool and then calls the remove
 * callback set by its owner, which pools this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventDropCoin : MonoBehaviour
{
    public Rigidbody2D rigi2D;

    private CoinBase m_coinItem;
    private CoinBase m_coinShadow;

    private COIN_TYPE m_coinType = COIN_TYPE.ONE;
    private HORIZON_POSITION m_addForceDirection;

    /// <summary>
    /// Stays null until SetActionRemove runs; Release skips the call when it is unset.
    /// </summary>
    private UnityAction<GameEventDropCoin> m_actionRemove = null;

    public void SetActionRemove(UnityAction<GameEventDropCoin> actionRemove)
    {
        m_actionRemove = actionRemove;
    }

    /// <summary>
    /// Each call pops a new coin and shadow from the pool, and Release pushes them back.
    /// </summary>
    public void SetData(COIN_TYPE coinType, HORIZON_POSITION addForceDirection)
    {
        m_coinType = coinType;
        m_addForceDirection = addForceDirection;
        AddForece();
        CreateCoin();
        CreateShadowCoin();
    }

    private void CreateCoin()
    {
        if (m_coinType == COIN_TYPE.ONE)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin001>();
        }
        else if (m_coinType == COIN_TYPE.FIVE)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin005>();
        }
        else if (m_coinType == COIN_TYPE.TEN)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin010>();
        }
        m_coinItem.transform.SetParent(transform);
        m_coinItem.transform.localPosition = Vector3.zero;
        m_coinItem.transform.localEulerAngles = Vector3.zero;
        m_coinItem.transform.localScale = Vector3.one;
    }

    private void CreateShadowCoin()
    {
        m_coinShadow = MonoSingleton<PoolingManager>.Instance.PopItem<CoinShadow>();
        m_coinShadow.transform.SetParent(transform);
        // The shadow sits down and to the right, at z 1 behind the coin.
        m_coinShadow.transform.localPosition = new Vector3(0.15f, -0.15f, 1);
        m_coinShadow.transform.localEulerAngles = Vector3.zero;
        m_coinShadow.transform.localScale = Vector3.one;
    }

    private void AddForece()
    {
        // Clearing velocity first makes a reused pooled coin start from rest instead of keeping
        // its old motion.
        rigi2D.velocity = Vector2.zero;
        // The integer Random.Range excludes its maximum, so the push is 10 to 49 toward +x for
        // LEFT and toward -x for RIGHT, with a random sign otherwise; the upward push is 100 to
        // 199.
        float x = (Random.Range(10, 50) * (m_addForceDirection == HORIZON_POSITION.LEFT ? 1 : m_addForceDirection == HORIZON_POSITION.RIGHT ? -1 : (Random.Range(0, 2) == 0 ? 1 : -1)));
        Vector2 force = new Vector2(x, Random.Range(100, 200));
        rigi2D.AddForce(force);
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("deadline"))
        {
            Release();
        }
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("bar"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COIN_BLOCK);
            // The coin is credited before Release, while this object is still in play.
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().ApplyEventDrop(this, m_coinType);
            Release();
        }
    }

    private void Release()
    {
        m_coinShadow.PushItem();
        m_coinItem.PushItem();

        if (m_actionRemove != null)
        {
            m_actionRemove(this);
        }
    }
}

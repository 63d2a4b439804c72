/*
 * Shows a pooled coin model matching the data's coin type, plus a pooled shadow, both parented
 * under this object. Hits from the ball, bullet or lightning layers are reported to the game
 * manager with a sound. SetData links the data to this component and builds both visuals. Release
 * returns them to the pool, so it must come after SetData.
 */
using UnityEngine;

public class GameCoinItem : MonoBehaviour
{
    private GameCoinData m_coinData;

    private CoinBase m_coinItem;
    private CoinBase m_coinShadow;

    public void SetData(GameCoinData coinData)
    {
        m_coinData = coinData;
        // Stores this component on the data, so the data carries a link back to its scene object.
        m_coinData.coinItem = this;

        CreateCoin();
    }

    private void CreateCoin()
    {
        if (m_coinData.type == COIN_TYPE.ONE)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin001>();
        }
        else if (m_coinData.type == COIN_TYPE.FIVE)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin005>();
        }
        else if (m_coinData.type == COIN_TYPE.TEN)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin010>();
        }

        m_coinItem.transform.SetParent(this.transform);
        m_coinItem.transform.localPosition = Vector3.zero;
        m_coinItem.transform.localEulerAngles = Vector3.zero;
        m_coinItem.transform.localScale = Vector3.one;

        m_coinShadow = MonoSingleton<PoolingManager>.Instance.PopItem<CoinShadow>();
        m_coinShadow.transform.SetParent(this.transform);
        // The shadow sits down and to the right of the coin and one unit further along z.
        m_coinShadow.transform.localPosition = new Vector3(0.15f, -0.15f, 1f);
        m_coinShadow.transform.localEulerAngles = Vector3.zero;
        m_coinShadow.transform.localScale = Vector3.one;
    }

    #region << Control Ball >>

    private void OnTriggerEnter2D(Collider2D o)
    {
        // Contacts from any other layer are ignored, and the coin does not release itself here.
        if (o.gameObject.layer == LayerMask.NameToLayer("ball") || o.gameObject.layer == LayerMask.NameToLayer("bullet") || o.gameObject.layer == LayerMask.NameToLayer("lightning"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_COIN_BLOCK);
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().CollisionCoin(m_coinData);
        }
    }
    #endregion

    public void Release()
    {
        m_coinItem.PushItem();
        m_coinShadow.PushItem();
    }
}

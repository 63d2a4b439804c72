/*
 * Renders a falling drop as either an item sprite or a pooled coin with a shadow, and moves it
 * down at the data's drop speed. When the drop reaches the bar, it plays a pickup sound, passes
 * the data to the game manager's GetDropItem and then fires the remove callback. Hitting the
 * deadline only fires the callback. SetData must run before Release, which returns the pooled coin
 * and shadow chosen by the drop type.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameDropItem : MonoBehaviour
{
    public Rigidbody2D rigi2D;

    public SpriteRenderer m_spriteItem;

    public GameObject m_objItem;
    public GameObject m_objMineral;

    private CoinBase m_coinItem;
    private CoinBase m_coinShadow;

    private UnityAction<GameDropItem> m_actionRemove;
    private GameDropItemData m_itemData;
    public void SetActionRemove(UnityAction<GameDropItem> actionRemove)
    {
        m_actionRemove = actionRemove;
    }

    public void SetData(GameDropItemData itemData)
    {
        m_itemData = itemData;
        // Links the data back to this component, as GameCoinItem does for coin data.
        m_itemData.item = this;

        // Only ITEM and MINERAL drops enable these containers; coin drops leave both off.
        m_objItem.SetActive(m_itemData.dropType == DROP_ITEM_TYPE.ITEM);
        m_objMineral.SetActive(m_itemData.dropType == DROP_ITEM_TYPE.MINERAL);

        // Types ordered after COIN_10 use the sprite, and the coin types take the pooled coin
        // path.
        if (m_itemData.dropType > DROP_ITEM_TYPE.COIN_10)
        {
            SetSprite();
        }
        else
        {
            SetCoinObject();
        }
        MoveItem();
    }

    public void Release()
    {
        // Each coin is cast back to its concrete type, so the pool takes it back under the same
        // type it was popped with.
        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_01)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin001>((Coin001)m_coinItem);
        }
        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_05)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin005>((Coin005)m_coinItem);
        }
        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_10)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin010>((Coin010)m_coinItem);
        }
        // Nulling the shadow stops a second Release from pushing it twice; sprite drops never pop
        // a shadow, so they skip this.
        if (m_coinShadow != null)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<CoinShadow>((CoinShadow)m_coinShadow);
            m_coinShadow = null;
        }
    }

    private void SetCoinObject()
    {
        m_objItem.SetActive(false);

        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_01)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin001>();
        }
        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_05)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin005>();
        }
        if (m_itemData.dropType == DROP_ITEM_TYPE.COIN_10)
        {
            m_coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<Coin010>();
        }

        m_coinItem.transform.SetParent(this.transform);
        m_coinItem.transform.localPosition = Vector3.zero;
        m_coinItem.transform.localEulerAngles = Vector3.zero;
        m_coinItem.transform.localScale = Vector3.one;

        m_coinShadow = MonoSingleton<PoolingManager>.Instance.PopItem<CoinShadow>();
        m_coinShadow.transform.SetParent(this.transform);
        // Uses the same down-right offset as GameCoinItem's shadow.
        m_coinShadow.transform.localPosition = new Vector3(0.15f, -0.15f, 1f);
        m_coinShadow.transform.localEulerAngles = Vector3.zero;
        m_coinShadow.transform.localScale = Vector3.one;
    }

    private void SetSprite()
    {
        m_spriteItem.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, m_itemData.image);
        // LIFE_ADD items draw at half size, and every other item draws at full scale.
        m_spriteItem.transform.localScale = m_itemData.type == ITEM_TYPE.LIFE_ADD ? new Vector3(0.5f, 0.5f, 1f) : Vector3.one;
    }

    private void MoveItem()
    {
        rigi2D.velocity = new Vector2(0, -1f).normalized * m_itemData.drop_speed;
    }

    #region << 충동 체크 >>
    private void OnCollisionEnter2D(Collision2D o)
    {
        if(o.gameObject.layer == LayerMask.NameToLayer("deadline") && m_actionRemove != null)
        {
            m_actionRemove.Invoke(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("bar"))
        {
            // Coins play the coin sound, bar size up and bar size down items play no sound here,
            // and all other drops play the pickup sound.
            if(m_itemData.dropType == DROP_ITEM_TYPE.COIN_01 || m_itemData.dropType == DROP_ITEM_TYPE.COIN_05 || m_itemData.dropType == DROP_ITEM_TYPE.COIN_10)
            {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COIN_BLOCK);
            }
            else if (m_itemData.type != ITEM_TYPE.BAR_SIZE_UP && m_itemData.type != ITEM_TYPE.BAR_SIZE_DOWN)
            {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.GET_ITEM);
            }
            // The manager receives the data before removal, so the remove callback runs only after
            // the pickup has been handed over.
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().GetDropItem(m_itemData);
            if (m_actionRemove != null)
            {
                m_actionRemove.Invoke(this);
            }
        }
    }
    #endregion
}

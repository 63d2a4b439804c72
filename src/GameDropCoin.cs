/*
 * Shows a falling drop, either one of three coin objects for the coin types or an item sprite for
 * types past COIN_10, and moves it downward at the data's drop speed. Touching the bar hands the
 * data to the game manager's GetDropItem and then calls the remove callback. Hitting the deadline
 * only calls the callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameDropCoin : MonoBehaviour
{
    public Rigidbody2D rigi2D;

    public SpriteRenderer m_spriteItem;

    public GameObject m_objCoin01;
    public GameObject m_objCoin05;
    public GameObject m_objCoin10;

    private UnityAction<GameDropCoin> m_actionRemove;
    private GameDropItemData m_itemData;


    public void SetActionRemove(UnityAction<GameDropCoin> actionRemove)
    {
        m_actionRemove = actionRemove;
    }
    public void SetData(GameDropItemData itemData)
    {
        m_itemData = itemData;
        SetCoinObject();
        SetSprite();
        MoveItem();
    }

    private void SetCoinObject()
    {
        // For a coin type, exactly one coin object is active; for other types, none is.
        m_objCoin01.SetActive(m_itemData.dropType == DROP_ITEM_TYPE.COIN_01);
        m_objCoin05.SetActive(m_itemData.dropType == DROP_ITEM_TYPE.COIN_05);
        m_objCoin10.SetActive(m_itemData.dropType == DROP_ITEM_TYPE.COIN_10);
    }

    private void SetSprite()
    {
        // Relies on DROP_ITEM_TYPE ordering, where values greater than COIN_10 count as non-coin
        // drops; the sprite is assigned even when it stays hidden.
        m_spriteItem.gameObject.SetActive(m_itemData.dropType > DROP_ITEM_TYPE.COIN_10);
        m_spriteItem.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, m_itemData.image);
    }

    private void MoveItem()
    {
        rigi2D.velocity = new Vector2(0, -1f).normalized * m_itemData.drop_speed;
    }

    #region << 충동 체크 >>
    private void OnCollisionEnter2D(Collision2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("deadline") && m_actionRemove != null)
        {
            m_actionRemove.Invoke(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("bar"))
        {
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().GetDropItem(m_itemData);
            if (m_actionRemove != null)
            {
                m_actionRemove.Invoke(this);
            }
        }
    }
    #endregion
}

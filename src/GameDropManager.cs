/*
 * Spawns, tracks and clears the pickups of a round: coins, minerals, weighted-random items and
 * event coins are popped from the PoolingManager, parented under this object and recorded in one
 * of two lists. Each spawned object gets a RemoveItem callback, which it uses to report that it is
 * done, and the manager then drops it from its list and pushes it back into the pool. SetBaseData
 * should run before spawning, because it scales this parent to the map width. SetGame, EndGame,
 * DeadGame and Release all empty both lists.
 */
using System.Collections.Generic;

using UnityEngine;

// 게임 드랍 아이템 관리자
public class GameDropManager : MonoBehaviour
{
    /// <summary>
    /// Live block drops; an entry stays here from spawn until RemoveItem, which lets ResetItem
    /// reclaim whatever is still on the field.
    /// </summary>
    private List<GameDropItem> m_listDropItem = new List<GameDropItem>();
    /// <summary>
    /// Live event coins, kept apart because they are a different pooled type with their own
    /// RemoveItem overload.
    /// </summary>
    private List<GameEventDropCoin> m_listEventCoinItem = new List<GameEventDropCoin>();
        
    /// <summary>
    /// realtimeSinceStartup of the last five-ball pick; it starts at 0, so that item is first
    /// allowed once more than 30 seconds have passed since startup.
    /// </summary>
    private float m_dropAddFiveBallTime;

    public void Init()
    {
    }

    public void SetBaseData()
    {
        SetSize();
    }

    public void SetGame()
    {
        ResetItem();
    }

    public void EndGame()
    {
        ResetItem();
    }

    public void DeadGame()
    {
        ResetItem();
    }

    public void Release()
    {
        ResetItem();
    }

    private void SetSize()
    {
        // A map 9 units wide gives scale 1; with mapWidth 18 both x and y become 0.5, and every
        // child placed at unit local scale shrinks with it.
        transform.localScale = new Vector3(9f / Singleton<DataManager>.Instance.ingame.mapWidth, 9f / Singleton<DataManager>.Instance.ingame.mapWidth, 1f);
    }

    private void ResetItem()
    {
        // Index 0 is taken each time because RemoveItem deletes that entry from the list; an empty
        // list skips the loop.
        while (m_listDropItem.Count > 0)
        {
            RemoveItem(m_listDropItem[0]);
        }

        while (m_listEventCoinItem.Count > 0)
        {
            // Resolves to the GameEventDropCoin overload, which only unlists and pools the coin
            // and does not call the coin's own Release.
            RemoveItem(m_listEventCoinItem[0]);
        }
    }

    /// <summary>
    /// 블록에서 드랍하는 아이템을 추가한다. (코인, 미네랄, 무작위)
    /// </summary>
    public void AddDropItem(Vector3 position, DROP_ITEM_TYPE type)
    {
        // A drop type other than these five matches no case and spawns nothing.
        switch (type)
        {
            case DROP_ITEM_TYPE.COIN_01:
            case DROP_ITEM_TYPE.COIN_05:
            case DROP_ITEM_TYPE.COIN_10:
                AddCoinItem(position, type);
                break;
            case DROP_ITEM_TYPE.MINERAL:
                AddMineralItem(position);
                break;
            case DROP_ITEM_TYPE.ITEM:
                AddRandomItem(position);
                break;
        }
    }

    public void AddDropshipItem(Vector3 itemPosition)
    {
        // Drawn from a narrower pool than block drops, because GetDropshipItem keeps only a fixed
        // set of item types.
        GameDropItemData itemData = GetDropshipItem();

        GameDropItem dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        // Zeroing local z after the world placement puts the item on the parent's plane, whatever
        // z the caller passed.
        SetLocalPositionZToZero(dropItem.transform);
        // A unit local scale makes the item take the map-width scale set in SetSize.
        dropItem.transform.localScale = Vector3.one;
        // The item leaves the list only through this callback or through ResetItem.
        dropItem.SetActionRemove(RemoveItem);
        dropItem.SetData(itemData);
        m_listDropItem.Add(dropItem);
    }

    private void AddRandomItem(Vector3 itemPosition)
    {
        GameDropItemData itemData = GetRandomItem();

        GameDropItem dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        SetLocalPositionZToZero(dropItem.transform);
        dropItem.transform.localScale = Vector3.one;
        dropItem.SetActionRemove(RemoveItem);
        dropItem.SetData(itemData);
        m_listDropItem.Add(dropItem);
    }

    /// <summary>
    /// 레벨 데이터에서 지정한 아이템을 드랍한다.
    /// </summary>
    public void DropItem(Vector3 itemPosition, ITEM_TYPE type)
    {
        // Item types map to array slots by their value minus one, so the table must be ordered by
        // type starting at 1; a type with value 3 reads slot 2.
        GameDropItemData itemData = Singleton<DataManager>.Instance.item.arrayDropItemData[(int)type - 1];

        GameDropItem dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        SetLocalPositionZToZero(dropItem.transform);
        dropItem.transform.localScale = Vector3.one;
        dropItem.SetActionRemove(RemoveItem);
        dropItem.SetData(itemData);
        m_listDropItem.Add(dropItem);
    }

    /// <summary>
    /// 드랍 액션에 따른 무작위 아이템을 호출한다.
    /// </summary>
    private GameDropItemData GetRandomItem()
    {
        int sumRate = 0;

        // Life items enter the pool only while the player has fewer than 2 lives.
        bool dropLifeItem = (Singleton<DataManager>.Instance.ingame.life < 2);
        bool dropFiveBallItem = ((m_dropAddFiveBallTime + 30) < Time.realtimeSinceStartup);

        // Only entries that pass every filter below add to sumRate, so excluded types have zero
        // chance.
        List<GameDropItemData> listRateItem = new List<GameDropItemData>();

        for (int i = 0, iMax = Singleton<DataManager>.Instance.item.arrayDropItemData.Length; i < iMax; ++i)
        {
            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.LIFE_ADD && dropLifeItem == false)
            {
                continue;
            }

            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_ADD_5 && dropFiveBallItem == false)
            {
                continue;
            }

            // Minerals and the no-time bar item never come from this roll; minerals have their own
            // path through AddMineralItem.
            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.MINERAL)
            {
                continue;
            }

            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME)
            {
                continue;
            }

            // The reverse item is offered only after the stage returned by GetLevelData(100) is
            // saved as cleared.
            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.REVERSE && Singleton<DataManager>.Instance.stage.GetLevelData(100).saveData.state != STAGE_STATE.CLEAR)
            {
                continue;
            }

            sumRate += Singleton<DataManager>.Instance.item.arrayDropItemData[i].drop_rate;
            listRateItem.Add(Singleton<DataManager>.Instance.item.arrayDropItemData[i]);
        }

        // Weighted pick: with rates 10, 30 and 60 the sum is 100, and a roll of 35 skips the first
        // item (35-10=25) and, since 25<30, lands on the second; each step subtracts the earlier
        // rates.
        int randomPick = Random.Range(0, sumRate);
        GameDropItemData pickGameDropItemData = null;
        for (int i = 0, iMax = listRateItem.Count; i < iMax; ++i)
        {
            // randomPick starts below sumRate, so while sumRate is above zero some entry matches
            // before the list runs out.
            if (randomPick < listRateItem[i].drop_rate)
            {
                pickGameDropItemData = listRateItem[i];
                break;
            }
            randomPick -= listRateItem[i].drop_rate;
        }

        // Picking five balls restarts the 30-second wait, and because GetDropshipItem reads the
        // same field, the wait covers both pools.
        if (pickGameDropItemData.type == ITEM_TYPE.BALL_ADD_5)
        {
            m_dropAddFiveBallTime = Time.realtimeSinceStartup;
        }

        return pickGameDropItemData;
    }

    /// <summary>
    /// Applies the same filters and weighted pick as GetRandomItem, but without the stage-clear
    /// check on the reverse item. A whitelist then keeps only the listed types, so the reverse item
    /// is never picked here.
    /// </summary>
    private GameDropItemData GetDropshipItem()
    {
        int sumRate = 0;

        bool dropLifeItem = (Singleton<DataManager>.Instance.ingame.life < 2);
        bool dropFiveBallItem = ((m_dropAddFiveBallTime + 30) < Time.realtimeSinceStartup);

        List<GameDropItemData> listRateItem = new List<GameDropItemData>();

        for (int i = 0, iMax = Singleton<DataManager>.Instance.item.arrayDropItemData.Length; i < iMax; ++i)
        {
            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.LIFE_ADD && dropLifeItem == false)
            {
                continue;
            }

            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_ADD_5 && dropFiveBallItem == false)
            {
                continue;
            }

            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.MINERAL)
            {
                continue;
            }

            if (Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME)
            {
                continue;
            }

            // An entry reaches the sum only if its type is in this list: the empty branch lets it
            // fall through, and the else skips it. LIFE_ADD still needs the low-life check above.
            if ( Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BAR_SIZE_UP ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_ADD_3 ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_SIZE_UP ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_POWER_UP ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BAR_MAGNET ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.LIFE_ADD ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.GUARDIAN_NET ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.BALL_LIGHTNING ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.RANDOM ||
                 Singleton<DataManager>.Instance.item.arrayDropItemData[i].type == ITEM_TYPE.LASER)
            {

            }
            else
            {
                continue;
            }

            sumRate += Singleton<DataManager>.Instance.item.arrayDropItemData[i].drop_rate;
            listRateItem.Add(Singleton<DataManager>.Instance.item.arrayDropItemData[i]);
        }

        int randomPick = Random.Range(0, sumRate);
        GameDropItemData pickGameDropItemData = null;
        for (int i = 0, iMax = listRateItem.Count; i < iMax; ++i)
        {
            if (randomPick < listRateItem[i].drop_rate)
            {
                pickGameDropItemData = listRateItem[i];
                break;
            }
            randomPick -= listRateItem[i].drop_rate;
        }

        if (pickGameDropItemData.type == ITEM_TYPE.BALL_ADD_5)
        {
            m_dropAddFiveBallTime = Time.realtimeSinceStartup;
        }

        return pickGameDropItemData;
    }

    private void AddCoinItem(Vector3 itemPosition, DROP_ITEM_TYPE type)
    {
        GameDropItem dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        SetLocalPositionZToZero(dropItem.transform);
        dropItem.transform.localScale = Vector3.one;
        dropItem.SetActionRemove(RemoveItem);
        // Coins have no table entry, so their data is built from the drop type alone.
        dropItem.SetData(new GameDropItemData(type));
        m_listDropItem.Add(dropItem);
    }

    private void AddMineralItem(Vector3 itemPosition)
    {
        GameDropItem dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        SetLocalPositionZToZero(dropItem.transform);
        dropItem.transform.localScale = Vector3.one;
        dropItem.SetActionRemove(RemoveItem);
        // Every mineral uses the single shared dropMineralData.
        dropItem.SetData(Singleton<DataManager>.Instance.item.dropMineralData);
        m_listDropItem.Add(dropItem);
    }

    /// <summary>
    /// Unlists the item, has it reset itself through Release, then pushes it back into the pool;
    /// Remove on an item that is not in the list changes nothing, but the item is still released
    /// and pooled.
    /// </summary>
    private void RemoveItem(GameDropItem dropItem)
    {
        m_listDropItem.Remove(dropItem);
        dropItem.Release();
        MonoSingleton<PoolingManager>.Instance.PushItem<GameDropItem>(dropItem);
    }

    public void AddEventCoinItem(Vector3 itemPosition, COIN_TYPE type, HORIZON_POSITION addForceDirection)
    {
        GameEventDropCoin dropItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameEventDropCoin>();
        dropItem.transform.SetParent(transform);
        dropItem.transform.position = itemPosition;
        dropItem.transform.localScale = Vector3.one;
        SetLocalPositionZToZero(dropItem.transform);
        dropItem.SetActionRemove(RemoveItem);
        dropItem.SetData(type, addForceDirection);
        m_listEventCoinItem.Add(dropItem);
    }

    /// <summary>
    /// When the coin calls this from its own Release, its child coin and shadow have already gone
    /// back to the pool.
    /// </summary>
    private void RemoveItem(GameEventDropCoin coinItem)
    {
        m_listEventCoinItem.Remove(coinItem);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameEventDropCoin>(coinItem);
    }

    void SetLocalPositionZToZero(Transform target)
    {
        Vector3 pos = target.localPosition;
        pos.z = 0;
        target.localPosition = pos;
    }
}

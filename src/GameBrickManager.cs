/*
 * Builds the playfield's bricks and other map pieces from the DataManager's ingame map, and hands
 * them back to PoolingManager. SetGame scales this object to the map width and drains every
 * tracking list. It then spawns one pooled item per qualifying cell of arrayTileData and one per
 * entry of listBlockMoveData. Each item kind has its own list: every spawn adds to it, and each
 * RemoveBlock overload takes the item out and pushes it back to the pool. ResetBrick, ClearEffect
 * and ShowBigballEffect walk these lists, and the break paths play an explosion at the item before
 * returning it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

using UnityEngine;

using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 게임 벽돌 관리 담당
/// </summary>
public class GameBrickManager : MonoBehaviour {
    /// <summary>
    /// Parent of every spawned item, so the positions set below are local to it, at one grid cell
    /// per blockSizeX by blockSizeY.
    /// </summary>
    public Transform m_transRootBrick;

    /// <summary>
    /// One list per item kind holds each item currently popped from the pool. The RemoveBlock
    /// overload for a kind must remove from its matching list, otherwise the drain loops in
    /// ResetBrick and ClearEffect never end.
    /// </summary>
    private List<GameBlockItem> m_listBlock = new List<GameBlockItem>();
    private List<GameMoveBlockItem> m_listMoveBlock = new List<GameMoveBlockItem>();
    private List<GameObjectFireItem> m_listFire = new List<GameObjectFireItem>();
    private List<GameObjectItem> m_listObject = new List<GameObjectItem>();
    private List<GameMeteorItem> m_listMeteor = new List<GameMeteorItem>();
    private List<GamePasswordItem> m_listPassword = new List<GamePasswordItem>();
    private List<GameBlackholeItem> m_listBlackhole = new List<GameBlackholeItem>();
    private List<GameMonsterGateItem> m_listMonsterGate = new List<GameMonsterGateItem>();
    private List<GameCoinItem> m_listCoin = new List<GameCoinItem>();

    public void Init() {
    }

    /// <summary>
    /// The order matters: old items go back to the pool before new ones are spawned, so the lists
    /// end up holding only the new map's items.
    /// </summary>
    public void SetGame() {
        SetSize();
        ResetBrick();
        CreateBrick();
        CreateMoveBlock();
    }

    public void EndGame() {
    }

    public void Release() {
        ResetBrick();
    }

    /// <summary>
    /// Coroutine that breaks regular blocks first, then moving blocks, one every 0.2 seconds, each
    /// with an explosion. For example, 5 blocks and 2 moving blocks take about 1.4 seconds. Each
    /// BreakBlock removes index 0, which is what ends the loops. Items of the other kinds stay in
    /// their lists.
    /// </summary>
    public IEnumerator ClearEffect() {
        while (m_listBlock.Count > 0) {
            BreakBlock(m_listBlock[0]);
            yield return new WaitForSeconds(0.2f);
        }
        while (m_listMoveBlock.Count > 0) {
            BreakBlock(m_listMoveBlock[0]);
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void SetSize() {
        // Scales uniformly in x and y so that mapWidth columns span 9 units: a mapWidth of 9 gives
        // a scale of 1, and 12 gives 0.75. The z scale stays 1.
        transform.localScale = new Vector3(9.0f / Singleton<DataManager>.Instance.ingame.mapWidth, 9.0f / Singleton<DataManager>.Instance.ingame.mapWidth, 1f);
    }

    /// <summary>
    /// Removes index 0 until each list is empty. Overload resolution picks the RemoveBlock that
    /// matches the element type, and that overload's List.Remove shrinks the list. Coins also get
    /// Release before pooling.
    /// </summary>
    private void ResetBrick() {
        while (m_listBlock.Count > 0) {
            RemoveBlock(m_listBlock[0]);
        }

        while (m_listMoveBlock.Count > 0) {
            RemoveBlock(m_listMoveBlock[0]);
        }

        while (m_listMeteor.Count > 0) {
            RemoveBlock(m_listMeteor[0]);
        }

        while (m_listPassword.Count > 0) {
            RemoveBlock(m_listPassword[0]);
        }

        while (m_listCoin.Count > 0) {
            RemoveBlock(m_listCoin[0]);
        }

        while (m_listFire.Count > 0) {
            RemoveBlock(m_listFire[0]);
        }

        while (m_listObject.Count > 0) {
            RemoveBlock(m_listObject[0]);
        }

        while (m_listBlackhole.Count > 0) {
            RemoveBlock(m_listBlackhole[0]);
        }

        while (m_listMonsterGate.Count > 0) {
            RemoveBlock(m_listMonsterGate[0]);
        }
    }

    /// <summary>
    /// Scans every column below mapWidth and every row below mapBlockVerticalMaxCount, skipping
    /// null cells. The tile type chooses the creator and the cast to its data class, and tile types
    /// not matched here spawn nothing.
    /// </summary>
    private void CreateBrick() {
        BaseTileData[,] arrayTile = Singleton<DataManager>.Instance.ingame.arrayTileData;
        for (int x = 0; x < Singleton<DataManager>.Instance.ingame.mapWidth; x++) {
            for (int y = 0; y < BaseData.mapBlockVerticalMaxCount; y++) {
                if (arrayTile[x, y] == null) {
                    continue;
                }

                if (arrayTile[x, y].tileType == TILE_TYPE.BLOCK_STOP) {
                    CreateBlock((GameBlockData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.METEOR) {
                    CreateMithril((GameMeteorData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.PASSWORD) {
                    CreatePassword((GamePasswordData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.BLACKHOLE) {
                    CreateBlackhole((GameBlackholeData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.COIN) {
                    CreateCoin((GameCoinData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.OBJECT) {
                    CreateObject((GameObjectData)arrayTile[x, y]);
                } else if (arrayTile[x, y].tileType == TILE_TYPE.MONSTER_GATE) {
                    CreateMonsterGate((GameMonsterGateData)arrayTile[x, y]);
                }
            }
        }
    }

    /// <summary>
    /// Every BLOCK_STOP tile spawns a block, with no isOrigin check. Grid y runs downward, so the
    /// local y is negated: cell (2,3) lands at (2*blockSizeX, -3*blockSizeY, 0). Rotation and scale
    /// are set explicitly on each pop.
    /// </summary>
    private void CreateBlock(GameBlockData blockData) {
        GameBlockItem block = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlockItem>();
        block.gameObject.name = string.Format("block({0},{1})", blockData.x, blockData.y);
        block.transform.SetParent(m_transRootBrick);
        block.transform.localPosition = new Vector3(blockData.x * BaseData.blockSizeX, blockData.y * BaseData.blockSizeY * -1, 0);
        block.transform.localEulerAngles = Vector3.zero;
        block.transform.localScale = Vector3.one;
        block.SetData(blockData);
        m_listBlock.Add(block);
    }
    /// <summary>
    /// Only data flagged isOrigin spawns an item. Fire objects are routed to CreateFireObject and
    /// tracked in m_listFire rather than m_listObject.
    /// </summary>
    private void CreateObject(GameObjectData objectData) {
        if (!objectData.isOrigin) {
            return;
        }

        if(objectData.objectType == OBJECT_TYPE.FIRE) {
            CreateFireObject(objectData);
            return;
        }
        GameObjectItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameObjectItem>();
        item.gameObject.name = string.Format("object({0},{1})", objectData.x, objectData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(objectData.x * BaseData.blockSizeX, objectData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(objectData);
        m_listObject.Add(item);
    }
    /// <summary>
    /// Pops a fire item, places it on the grid the same way as CreateBlock, and tracks it in
    /// m_listFire.
    /// </summary>
    private void CreateFireObject(GameObjectData objectData) {
        if (!objectData.isOrigin) {
            return;
        }

        GameObjectFireItem fireItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameObjectFireItem>();
        fireItem.gameObject.name = string.Format("fire({0},{1})", objectData.x, objectData.y);
        fireItem.transform.SetParent(m_transRootBrick);
        fireItem.transform.localPosition = new Vector3(objectData.x * BaseData.blockSizeX, objectData.y * BaseData.blockSizeY * -1, 0);
        fireItem.transform.localEulerAngles = Vector3.zero;
        fireItem.transform.localScale = Vector3.one;
        m_listFire.Add(fireItem);
    }
    /// <summary>
    /// METEOR tiles land here; the item carries the block name prefix and is kept in m_listMeteor.
    /// </summary>
    private void CreateMithril(GameMeteorData mithrilData) {
        if (!mithrilData.isOrigin) {
            return;
        }
        GameMeteorItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameMeteorItem>();
        item.gameObject.name = string.Format("block({0},{1})", mithrilData.x, mithrilData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(mithrilData.x * BaseData.blockSizeX, mithrilData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(mithrilData);
        m_listMeteor.Add(item);
    }
    private void CreatePassword(GamePasswordData passwordData) {
        if (!passwordData.isOrigin) {
            return;
        }
        GamePasswordItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GamePasswordItem>();
        item.gameObject.name = string.Format("password({0},{1})", passwordData.x, passwordData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(passwordData.x * BaseData.blockSizeX, passwordData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(passwordData);
        m_listPassword.Add(item);
    }
    private void CreateBlackhole(GameBlackholeData blackholeData) {
        if (!blackholeData.isOrigin) {
            return;
        }
        GameBlackholeItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlackholeItem>();
        item.gameObject.name = string.Format("blockhole({0},{1})", blackholeData.x, blackholeData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(blackholeData.x * BaseData.blockSizeX, blackholeData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(blackholeData);
        m_listBlackhole.Add(item);
    }
    /// <summary>
    /// Unlike the other tile creators, coins have no isOrigin check, so each COIN tile spawns its
    /// own item.
    /// </summary>
    private void CreateCoin(GameCoinData coinData) {
        GameCoinItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameCoinItem>();
        item.gameObject.name = string.Format("coin({0},{1})", coinData.x, coinData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(coinData.x * BaseData.blockSizeX, coinData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(coinData);
        m_listCoin.Add(item);
    }
    private void CreateMonsterGate(GameMonsterGateData monsterGateData) {
        if (!monsterGateData.isOrigin) {
            return;
        }
        GameMonsterGateItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameMonsterGateItem>();
        item.gameObject.name = string.Format("monsterGate({0},{1})", monsterGateData.x, monsterGateData.y);
        item.transform.SetParent(m_transRootBrick);
        item.transform.localPosition = new Vector3(monsterGateData.x * BaseData.blockSizeX, monsterGateData.y * BaseData.blockSizeY * -1, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetData(monsterGateData);
        m_listMonsterGate.Add(item);
    }

    /// <summary>
    /// The block's position is read for the explosion before the block is handed back to the pool
    /// and dropped from m_listBlock.
    /// </summary>
    public void BreakBlock(GameBlockItem block) {
        ShowBlockBreakEffect(block);
        RemoveBlock(block);
    }

    private void RemoveBlock(GameBlockItem block) {
        m_listBlock.Remove(block);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameBlockItem>(block);
    }

    /// <summary>
    /// Public, so other code can remove a coin. The coin's Release runs before list removal and
    /// pooling, and ResetBrick reaches coins through this same overload.
    /// </summary>
    public void RemoveBlock(GameCoinItem item) {
        item.Release();
        m_listCoin.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameCoinItem>(item);
    }

    /// <summary>
    /// Public, like the coin, object and password overloads, so removal can come from outside this
    /// class; the list is updated before pooling.
    /// </summary>
    public void RemoveBlock(GameObjectFireItem item) {
        m_listFire.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameObjectFireItem>(item);
    }
    public void RemoveBlock(GameObjectItem item) {
        m_listObject.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameObjectItem>(item);
    }

    /// <summary>
    /// Spawns one moving block per listBlockMoveData entry on the same grid as the tiles. These
    /// items get no name and no isOrigin filter.
    /// </summary>
    private void CreateMoveBlock() {
        int nSize = Singleton<DataManager>.Instance.ingame.listBlockMoveData.Count;
        for (int i = 0; i < nSize; i++) {
            GameMoveBlockData moveBlockData = Singleton<DataManager>.Instance.ingame.listBlockMoveData[i];
            GameMoveBlockItem block = MonoSingleton<PoolingManager>.Instance.PopItem<GameMoveBlockItem>();
            block.transform.SetParent(m_transRootBrick);
            block.transform.localPosition = new Vector3(moveBlockData.x * BaseData.blockSizeX, moveBlockData.y * BaseData.blockSizeY * -1, 0);
            block.transform.localEulerAngles = Vector3.zero;
            block.transform.localScale = Vector3.one;
            block.SetData(moveBlockData);
            m_listMoveBlock.Add(block);
        }
    }

    /// <summary>
    /// Tells every tracked item to play its big-ball effect, walking each list in turn; coins are
    /// the only tracked kind left out.
    /// </summary>
    public void ShowBigballEffect() {
        int nSize = m_listBlock.Count;
        for (int i = 0; i < nSize; i++) {
            m_listBlock[i].PlayBigballEffect();
        }

        nSize = m_listMoveBlock.Count;
        for (int i = 0; i < nSize; i++) {
            m_listMoveBlock[i].PlayBigballEffect();
        }

        nSize = m_listFire.Count;
        for (int i = 0; i < nSize; i++) {
            m_listFire[i].PlayBigballEffect();
        }

        nSize = m_listObject.Count;
        for (int i = 0; i < nSize; i++) {
            m_listObject[i].PlayBigballEffect();
        }

        nSize = m_listMeteor.Count;
        for (int i = 0; i < nSize; i++) {
            m_listMeteor[i].PlayBigballEffect();
        }

        nSize = m_listPassword.Count;
        for (int i = 0; i < nSize; i++) {
            m_listPassword[i].PlayBigballEffect();
        }

        nSize = m_listBlackhole.Count;
        for (int i = 0; i < nSize; i++) {
            m_listBlackhole[i].PlayBigballEffect();
        }

        nSize = m_listMonsterGate.Count;
        for (int i = 0; i < nSize; i++) {
            m_listMonsterGate[i].PlayBigballEffect();
        }
    }

    /// <summary>
    /// Same pattern as the regular block: the explosion is shown at the current position, and then
    /// the item leaves m_listMoveBlock and returns to the pool.
    /// </summary>
    public void BreakBlock(GameMoveBlockItem block) {
        ShowBlockBreakEffect(block);
        RemoveBlock(block);
    }

    private void RemoveBlock(GameMoveBlockItem block) {
        m_listMoveBlock.Remove(block);
        MonoSingleton<PoolingManager>.Instance.PushItem<GameMoveBlockItem>(block);
    }

    /// <summary>
    /// Pushes to the pool first and then removes from the list. The meteor, password, blackhole and
    /// monster gate overloads use this order, and the others use the reverse.
    /// </summary>
    private void RemoveBlock(GameMeteorItem item) {
        MonoSingleton<PoolingManager>.Instance.PushItem<GameMeteorItem>(item);
        m_listMeteor.Remove(item);
    }

    public void RemoveBlock(GamePasswordItem item) {
        MonoSingleton<PoolingManager>.Instance.PushItem<GamePasswordItem>(item);
        m_listPassword.Remove(item);
    }

    private void RemoveBlock(GameBlackholeItem item) {
        MonoSingleton<PoolingManager>.Instance.PushItem<GameBlackholeItem>(item);
        m_listBlackhole.Remove(item);
    }

    private void RemoveBlock(GameMonsterGateItem item) {
        MonoSingleton<PoolingManager>.Instance.PushItem<GameMonsterGateItem>(item);
        m_listMonsterGate.Remove(item);
    }

    /// <summary>
    /// The explosion spot is the block's world position with z replaced by 60.
    /// </summary>
    private void ShowBlockBreakEffect(GameBlockItem blockItem) {

        Vector3 effectPosi = blockItem.transform.position;
        effectPosi.z = 60;
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(effectPosi);
    }

    private void ShowBlockBreakEffect(GameMoveBlockItem blockItem) {

        Vector3 effectPosi = blockItem.transform.position;
        effectPosi.z = 60;
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(effectPosi);
    }

    
}

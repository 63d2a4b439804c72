/*
 * Builds and tracks the pooled in-game views for special tiles (meteor, password, blackhole,
 * object, fire, monster gate and rescue) and turns their collisions into effects and game-state
 * updates. SetGame scales this root to the map width, returns every tracked view to the pool, then
 * walks the tile grid and pops one view per origin tile; Release only returns them. Each view kind
 * has its own list, and each kind has a RemoveObject overload that pushes the view to the pool and
 * drops it from its list. The collision handlers are called by the views themselves, show effects
 * at the view's position and forward the hit to ControlManager's ingame object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameObjectManager : MonoBehaviour
{
    /// <summary>
    /// Parent of every spawned view; all positions below are local to it.
    /// </summary>
    public Transform m_transRootObject;

    /// <summary>
    /// Fire views are kept apart from other object views: CreateObject routes the FIRE type to
    /// CreateFireObject, which calls no SetData on them.
    /// </summary>
    private List<GameObjectFireItem> m_listFire = new List<GameObjectFireItem>();
    private List<GameObjectItem> m_listObject = new List<GameObjectItem>();
    private List<GameMeteorItem> m_listMeteor = new List<GameMeteorItem>();
    private List<GamePasswordItem> m_listPassword = new List<GamePasswordItem>();
    private List<GameBlackholeItem> m_listBlackhole = new List<GameBlackholeItem>();
    private List<GameMonsterGateItem> m_listMonsterGate = new List<GameMonsterGateItem>();
    /// <summary>
    /// Rescue views get no bigball effect; they leave this list on reset or when their destroy
    /// effect finishes.
    /// </summary>
    private List<GameRescueItem> m_listRescue = new List<GameRescueItem>();

    /// <summary>
    /// Order matters: scale first, then return the previous map's views to the pool before popping
    /// views for the new map.
    /// </summary>
    public void SetGame()
    {
        SetSize();

        ResetObject();
        CreateObject();
    }

    public void Release()
    {
        ResetObject();
    }

    /// <summary>
    /// Plays the bigball animation on every tracked view except rescue views.
    /// </summary>
    public void ShowBigballEffect()
    {
        for (int ii = 0, imax = m_listFire.Count; ii < imax; ii++)
            m_listFire[ii].PlayBigballEffect();

        for (int ii = 0, imax = m_listObject.Count; ii < imax; ii++)
            m_listObject[ii].PlayBigballEffect();

        for (int ii = 0, imax = m_listMeteor.Count; ii < imax; ii++)
            m_listMeteor[ii].PlayBigballEffect();

        for (int ii = 0, imax = m_listPassword.Count; ii < imax; ii++)
            m_listPassword[ii].PlayBigballEffect();

        for (int ii = 0, imax = m_listBlackhole.Count; ii < imax; ii++)
            m_listBlackhole[ii].PlayBigballEffect();

        for (int ii = 0, imax = m_listMonsterGate.Count; ii < imax; ii++)
            m_listMonsterGate[ii].PlayBigballEffect();
    }

    /// <summary>
    /// Shows the meteor and explosion effects at the meteor view's position, lets the ingame
    /// controller handle the hit, then adds one to the meteor mission count and to the player info
    /// counter.
    /// </summary>
    public void CollisionMeteor(GameMeteorData meteorData)
    {
        MonoSingleton<GameEffectManager>.Instance.ShowMeteorEffect(meteorData.meteorItem.transform.position);
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, meteorData.meteorItem.transform.position);
        ControlManager.Instance.ingameObject.CollisionMeteor();

        ControlManager.Instance.mission.AddCount(MISSION_DETAIL_TYPE.CREATE_METEOR, 1);
        ControlManager.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_METEOR, 1);
    }

    /// <summary>
    /// The password view calls this on every hit; once the ingame controller reports the password
    /// as correct, all password views are cleared by a coroutine.
    /// </summary>
    public void CollisionPassword(GamePasswordData passwordData)
    {
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, passwordData.passwordItem.transform.position);
        ControlManager.Instance.ingameObject.CollisionPassword(passwordData);

        if (ControlManager.Instance.ingameObject.IsPasswordCorrect())
        {
            StartCoroutine(RemovePasswordItem());
        }
    }

    /// <summary>
    /// Holds the game in PAUSE while the password blocks disappear one at a time, then sets it back
    /// to PLAY.
    /// </summary>
    private IEnumerator RemovePasswordItem()
    {
        CommonData.SetChangePveState(PVE_GAME_STATE.PAUSE);
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.OPEN_PASSWORD);

        // Walks backwards so the index stays valid if removing an entry shortens the data list.
        for (int ii = DataManager.Instance.ingame.listPasswordData.Count - 1; 0 <= ii; ii--)
        {
            RemoveObject(DataManager.Instance.ingame.listPasswordData[ii].passwordItem);
            ControlManager.Instance.ingameObject.RemoveObject(DataManager.Instance.ingame.listPasswordData[ii]);

            // WaitForSecondsRealtime ignores Time.timeScale; with four password entries the
            // removal takes about 0.8 seconds before play resumes.
            yield return new WaitForSecondsRealtime(0.2f);
        }

        CommonData.SetChangePveState(PVE_GAME_STATE.PLAY);
    }

    /// <summary>
    /// Damage depends on the hit source; when the rescue HP ends at 0 or below, the view plays its
    /// destroy effect and is pooled only after that effect ends.
    /// </summary>
    public void CollisionRescue(GameRescueData rescueData, COLLISION_TYPE collisionType)
    {
        MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, rescueData.rescurItem.transform.position);

        int decreaseHp = GetDecreaseHp(collisionType);
        ControlManager.Instance.ingameObject.CollisionRescue(rescueData, decreaseHp);
        
        // Checked after the ingame controller has handled the hit with decreaseHp, so it reads the
        // HP left after this hit.
        if (rescueData.currentHP <= 0)
        {
            MonoSingleton<GameEffectManager>.Instance.ShowRescueEffect(rescueData.rescurItem.transform.position);
            // The view stays in m_listRescue and out of the pool until its destroy motion calls
            // back; only then is it removed and pushed.
            rescueData.rescurItem.ShowDestoryEffect(() =>
            {
                m_listRescue.Remove(rescueData.rescurItem);
                MonoSingleton<PoolingManager>.Instance.PushItem(rescueData.rescurItem);
            });
        }
    }

    /// <summary>
    /// Big or power balls deal 2, lightning 2, laser and bullet 1, and any other type 0; e.g. a
    /// plain ball needs three hits on a rescue with 3 HP.
    /// </summary>
    private int GetDecreaseHp(COLLISION_TYPE collisionType)
    {
        switch (collisionType)
        {
            case COLLISION_TYPE.BALL:
                return (DataManager.Instance.ingameItem.isBigBall || DataManager.Instance.ingameItem.isPowerBall) ? 2 : 1;
            case COLLISION_TYPE.LIGHTNING: return 2;
            case COLLISION_TYPE.LASER: return 1;
            case COLLISION_TYPE.BULLET: return 1;
        }

        return 0;
    }

    /// <summary>
    /// Uniform scale that fits the map width into 9 units: a 9-wide map keeps scale 1, an 11-wide
    /// map shrinks to about 0.82.
    /// </summary>
    private void SetSize()
    {
        // 작은 배경에 맞추기
        transform.localScale = new Vector3(9f / DataManager.Instance.ingame.mapWidth, 9f / DataManager.Instance.ingame.mapWidth, 1f);
    }

    /// <summary>
    /// Each loop keeps removing index 0 until the list is empty, so it depends on the matching
    /// RemoveObject taking the item out of that same list; otherwise the loop would not end.
    /// </summary>
    private void ResetObject()
    {
        while (0 < m_listMeteor.Count)
            RemoveObject(m_listMeteor[0]);

        while (0 < m_listPassword.Count)
            RemoveObject(m_listPassword[0]);

        while (0 < m_listFire.Count)
            RemoveObject(m_listFire[0]);

        while (0 < m_listObject.Count)
            RemoveObject(m_listObject[0]);

        while (0 < m_listBlackhole.Count)
            RemoveObject(m_listBlackhole[0]);

        while (0 < m_listMonsterGate.Count)
            RemoveObject(m_listMonsterGate[0]);

        while (0 < m_listRescue.Count)
            RemoveObject(m_listRescue[0]);
    }

    /// <summary>
    /// Scans columns 0 to mapWidth-1 and rows 24 down to 0, skipping empty cells; the tile type
    /// picks both the creator and the cast of the tile data.
    /// </summary>
    private void CreateObject()
    {
        BaseTileData[,] arrayTileData = DataManager.Instance.ingame.arrayTileData;

        for (int ii = 0; ii < DataManager.Instance.ingame.mapWidth; ii++)
        {
            for (int jj = 24; 0 <= jj; jj--)
            {
                if (arrayTileData[ii, jj] == null)
                    continue;

                if (arrayTileData[ii, jj].tileType == TILE_TYPE.METEOR)
                    CreateMithril((GameMeteorData)arrayTileData[ii, jj]);
                else if (arrayTileData[ii, jj].tileType == TILE_TYPE.PASSWORD)
                    CreatePassword((GamePasswordData)arrayTileData[ii, jj]);
                else if (arrayTileData[ii, jj].tileType == TILE_TYPE.BLACKHOLE)
                    CreateBlackhole((GameBlackholeData)arrayTileData[ii, jj]);
                else if (arrayTileData[ii, jj].tileType == TILE_TYPE.OBJECT)
                    CreateObject((GameObjectData)arrayTileData[ii, jj]);
                else if (arrayTileData[ii, jj].tileType == TILE_TYPE.MONSTER_GATE)
                    CreateMonsterGate((GameMonsterGateData)arrayTileData[ii, jj]);
                else if (arrayTileData[ii, jj].tileType == TILE_TYPE.RESCUE)
                    CreateRescue((GameRescueData)arrayTileData[ii, jj]);
            }
        }
    }

    /// <summary>
    /// Only data flagged as origin gets a view; FIRE objects go to the fire list, all others to the
    /// object list with SetData.
    /// </summary>
    private void CreateObject(GameObjectData objectData)
    {
        if (objectData.isOrigin == false) return;

        if (objectData.objectType == OBJECT_TYPE.FIRE)
        {
            CreateFireObject(objectData);
        }
        else
        {
            GameObjectItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameObjectItem>();
            item.gameObject.name = string.Format("object({0},{1})", objectData.x, objectData.y);
            item.transform.SetParent(m_transRootObject);
            // Grid to local position: x times the block width, y times the block height negated so
            // higher rows sit lower, e.g. tile (2,3) lands at (2*blockSizeX, -3*blockSizeY).
            item.transform.localPosition = new Vector3(objectData.x * BaseData.blockSizeX, objectData.y * BaseData.blockSizeY * -1f, 0);
            // Rotation and scale are reset after reparenting so the view sits square and at unit
            // size under the root.
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            // Binds the tile data to the view after it is placed, so the view starts from this
            // tile's state.
            item.SetData(objectData);

            m_listObject.Add(item);
        }
    }

    private void CreateFireObject(GameObjectData objectData)
    {
        if (objectData.isOrigin == false) return;

        // Fire views are only placed and tracked; they receive no tile data.
        GameObjectFireItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameObjectFireItem>();
        item.gameObject.name = string.Format("fire({0},{1})", objectData.x, objectData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(objectData.x * BaseData.blockSizeX, objectData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        m_listFire.Add(item);
    }

    private void CreateMithril(GameMeteorData mithrilData)
    {
        if (mithrilData.isOrigin == false) return;

        // Meteor tiles get GameMeteorItem views named block(x,y), set up the same way as the other
        // creators.
        GameMeteorItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameMeteorItem>();
        item.gameObject.name = string.Format("block({0},{1})", mithrilData.x, mithrilData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(mithrilData.x * BaseData.blockSizeX, mithrilData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        // Binds the meteor data to its view before it is tracked.
        item.SetData(mithrilData);

        m_listMeteor.Add(item);
    }

    private void CreatePassword(GamePasswordData passwordData)
    {
        if (passwordData.isOrigin == false) return;

        // Password views are named password(x,y) and are the ones RemovePasswordItem later takes
        // out through the data list.
        GamePasswordItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GamePasswordItem>();
        item.gameObject.name = string.Format("password({0},{1})", passwordData.x, passwordData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(passwordData.x * BaseData.blockSizeX, passwordData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        // The password view's SetData stores itself back into the data, which RemovePasswordItem
        // and CollisionPassword use to reach it.
        item.SetData(passwordData);

        m_listPassword.Add(item);
    }

    private void CreateBlackhole(GameBlackholeData blackholeData)
    {
        if (blackholeData.isOrigin == false) return;

        GameBlackholeItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlackholeItem>();
        item.gameObject.name = string.Format("blockhole({0},{1})", blackholeData.x, blackholeData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(blackholeData.x * BaseData.blockSizeX, blackholeData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        item.SetData(blackholeData);

        m_listBlackhole.Add(item);
    }

    private void CreateMonsterGate(GameMonsterGateData monsterGateData)
    {
        if (monsterGateData.isOrigin == false) return;

        GameMonsterGateItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameMonsterGateItem>();
        item.gameObject.name = string.Format("monsterGate({0},{1})", monsterGateData.x, monsterGateData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(monsterGateData.x * BaseData.blockSizeX, monsterGateData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        item.SetData(monsterGateData);

        m_listMonsterGate.Add(item);
    }

    private void CreateRescue(GameRescueData rescueData)
    {
        if (rescueData.isOrigin == false) return;

        // The rescue view's SetData stores itself into the data's rescurItem, which
        // CollisionRescue uses for effect positions and pooling.
        GameRescueItem item = MonoSingleton<PoolingManager>.Instance.PopItem<GameRescueItem>();
        item.gameObject.name = string.Format("rescueItem({0},{1})", rescueData.x, rescueData.y);
        item.transform.SetParent(m_transRootObject);
        item.transform.localPosition = new Vector3(rescueData.x * BaseData.blockSizeX, rescueData.y * BaseData.blockSizeY * -1f, 0);
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        item.SetData(rescueData);
        
        m_listRescue.Add(item);
    }

    private void RemoveObject(GameMeteorItem item)
    {
        // Pushes to the pool first and then drops the item from its list; either order leaves the
        // list one shorter for ResetObject.
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
        m_listMeteor.Remove(item);
    }

    private void RemoveObject(GamePasswordItem item)
    {
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
        m_listPassword.Remove(item);
    }

    private void RemoveObject(GameBlackholeItem item)
    {
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
        m_listBlackhole.Remove(item);
    }

    private void RemoveObject(GameMonsterGateItem item)
    {
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
        m_listMonsterGate.Remove(item);
    }

    private void RemoveObject(GameObjectFireItem item)
    {
        // Fire, object and rescue overloads drop the item from the list before pushing it to the
        // pool.
        m_listFire.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
    }

    private void RemoveObject(GameObjectItem item)
    {
        m_listObject.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
    }

    private void RemoveObject(GameRescueItem item)
    {
        m_listRescue.Remove(item);
        MonoSingleton<PoolingManager>.Instance.PushItem(item);
    }
}

/*
 * Creates, breaks and removes monster items for the monster list kept in DataManager's ingame
 * data. SetBaseData scales this container to the map width. SetGame and Release pool the item of
 * every listed monster. CreateMonster pairs a new data record from ControlManager with a pooled
 * GameMonsterItem under this transform. BreakMonster records the kill, shows explosion and score
 * effects, then pools the item. ClearEffect explodes the remaining monsters one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMonsterManager : MonoBehaviour
{
    /*--------------------------------------------------------------------------------------
    * Init : 1번만 실행
    --------------------------------------------------------------------------------------*/
    public void Init()
    {
    }
    /*--------------------------------------------------------------------------------------
    * SetBaseData : 스테이지 시작 전
    --------------------------------------------------------------------------------------*/
    public void SetBaseData()
    {
        SetSize();
    }
    /*--------------------------------------------------------------------------------------
    * SetGame : 스테이지 시작
    --------------------------------------------------------------------------------------*/
    public void SetGame()
    {
        ResetItem();
    }
    /*--------------------------------------------------------------------------------------
    * EndGame : 스테이지가 종료될 떄
    --------------------------------------------------------------------------------------*/
    public void EndGame()
    {
    }
    /*--------------------------------------------------------------------------------------
    * Release : 스테이지가 변경될 때
    --------------------------------------------------------------------------------------*/
    public void Release()
    {
        ResetItem();
    }
    /*--------------------------------------------------------------------------------------
    * ClearEffect : 스테이지 클리어 후 몬스터 폭발 이펙트
    --------------------------------------------------------------------------------------*/
    public IEnumerator ClearEffect()
    {
        // Always takes entry 0. The loop ends only when ControlManager's RemoveMonster call below
        // has taken that entry out of the list.
        while (Singleton<DataManager>.Instance.ingame.listMonsterData.Count > 0)
        {
            // The effect reads the item's position, so it must come before RemoveMonster pools the
            // item.
            ShowExplosionMonster(Singleton<DataManager>.Instance.ingame.listMonsterData[0]);
            RemoveMonster(Singleton<DataManager>.Instance.ingame.listMonsterData[0]);
            // Must run last in each pass, because the two calls above still read entry 0.
            Singleton<ControlManager>.Instance.ingameMonster.RemoveMonster(Singleton<DataManager>.Instance.ingame.listMonsterData[0]);
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.EXPLOSION_MONSTER);
            // Waits 0.2 s between explosions, so five monsters take about 1 s, plus the final 0.5
            // s.
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.5f);
    }
    /*--------------------------------------------------------------------------------------
    * ResetItem :.아이템 리셋
    --------------------------------------------------------------------------------------*/
    private void ResetItem()
    {
        // Only pools each listed item; the entries stay in listMonsterData.
        for (int i = 0, count = Singleton<DataManager>.Instance.ingame.listMonsterData.Count; i < count; i++)
        {
            RemoveMonster(Singleton<DataManager>.Instance.ingame.listMonsterData[i]);
        }
    }
    /*--------------------------------------------------------------------------------------
    * SetSize : 사이즈
    --------------------------------------------------------------------------------------*/
    private void SetSize()
    {
        // Fits the map width into 9 units, so mapWidth 12 gives a scale of 0.75 on x and y.
        transform.localScale = new Vector3(9.0f / Singleton<DataManager>.Instance.ingame.mapWidth, 9.0f / Singleton<DataManager>.Instance.ingame.mapWidth, 1.0f);
    }
    /*--------------------------------------------------------------------------------------
    * BreakMonster : 몬스터가 파괴될 때
    --------------------------------------------------------------------------------------*/
    public void BreakMonster(GameMonsterData monsterData)
    {
        // Stats and records are updated first. The effects then read the item's position, and only
        // afterwards is the item pooled.
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.BREAK_MONSTER, 1);
        Singleton<ControlManager>.Instance.ingame.AddBreakMonster(1);
        Singleton<ControlManager>.Instance.ingameMonster.BreakMonster(monsterData);
        ShowExplosionMonster(monsterData);
        ShowMonsterScore(monsterData);
        RemoveMonster(monsterData);
    }
    /*--------------------------------------------------------------------------------------
    * RemoveMonster : 몬스터 제거
    > 사용 후 풀링시킨다
    --------------------------------------------------------------------------------------*/
    public void RemoveMonster(GameMonsterData monsterData)
    {
        // Release returns the sprite and shadow to their own pools before the item itself is
        // pooled.
        monsterData.monsterItem.Release();
        MonoSingleton<PoolingManager>.Instance.PushItem<GameMonsterItem>(monsterData.monsterItem);
    }
    /*--------------------------------------------------------------------------------------
    * CreateMonster : 몬스터를 만든다.
    --------------------------------------------------------------------------------------*/
    public void CreateMonster(MONSTER_TYPE type, Vector3 position)
    {
        // The data record comes from ControlManager and is linked to the item by SetData below.
        GameMonsterData gameMonsterData = Singleton<ControlManager>.Instance.ingameMonster.GetNewMonsterData(type);

        // Sets the name to the type, parents the item here, places it at the given world position
        // with unit scale, and only then runs SetData.
        GameMonsterItem gameMonsterItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameMonsterItem>();
        gameMonsterItem.gameObject.name = type.ToString();
        gameMonsterItem.transform.SetParent(transform);
        gameMonsterItem.transform.position = position;
        gameMonsterItem.transform.localScale = Vector3.one;
        gameMonsterItem.SetData(gameMonsterData);

        // Forces local z to 0 whatever z the caller passed.
        SetLocalPositionZ(gameMonsterItem.transform, 0.0f);
    }
    /*--------------------------------------------------------------------------------------
    * ShowExplosionMonster : 몬스터 폭발 이펙트 재생
    --------------------------------------------------------------------------------------*/
    private void ShowExplosionMonster(GameMonsterData monsterData)
    {
        Vector3 position = monsterData.monsterItem.transform.position;
        // Effects are placed at z 60, the same value the object items use.
        position.z = 60.0f;

        MonoSingleton<GameEffectManager>.Instance.ShowExplosionMonsterEffect(position);
    }
    /*--------------------------------------------------------------------------------------
    * ShowMonsterScore : 몬스터 점수 보여주기
    --------------------------------------------------------------------------------------*/
    private void ShowMonsterScore(GameMonsterData monsterData)
    {
        Vector3 position = monsterData.monsterItem.transform.position;
        position.z = 60.0f;

        // Shows the point value as text, so a point of 50 shows "+50".
        MonoSingleton<GameEffectManager>.Instance.ShowCoinTextEffect(position, string.Format("+{0}", monsterData.point));
    }
    /*--------------------------------------------------------------------------------------
    * SetLocalPositionZ
    --------------------------------------------------------------------------------------*/
    private void SetLocalPositionZ(Transform target, float z)
    {
        Vector3 local = target.localPosition;
        local.z = z;
        target.localPosition = local;
    }
}

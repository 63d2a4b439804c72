/*
 * Runs the startup splash in a single Start coroutine. It loads translation, table and save data,
 * then initializes DataManager, ControlManager, PoolingManager, InAppManager, AnalyticsManager,
 * GPGSManager and AdManager in that order, and may call GPGSManager.Login. Next it waits briefly,
 * plays the logo sound and waits until the logo animation has played through once. It then warms
 * the object pool and loads the Main scene. PreLoad runs synchronously inside the coroutine, so
 * the scene switch comes only after every warm-up method has returned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{

    /// <summary>
    /// Logo Animator assigned in the Inspector. Start polls layer 0 of this Animator, so a missing
    /// reference makes the wait lambda throw a NullReferenceException.
    /// </summary>
    public Animator anim;

    IEnumerator Start()
    {
        // The three LoadData calls run in this order, and all of them run before any Init call
        // below.
        Singleton<TranslateManager>.Instance.LoadData();
        Singleton<TableDataManager>.Instance.LoadData();
        Singleton<SaveDataManager>.Instance.LoadData();

        Singleton<DataManager>.Instance.Init();
        Singleton<ControlManager>.Instance.Init();

        MonoSingleton<PoolingManager>.Instance.Init();
        InAppManager.Instance.Init();
        Singleton<AnalyticsManager>.Instance.Init();
        GPGSManager.Instance.Init();
        AdManager.Instance.Init();
       
        // PlayerPrefs.GetInt returns 0 for a missing key, so Login(false) is attempted only when
        // GOOGLE_LOGIN was stored as exactly 1.
        if (PlayerPrefs.GetInt(PlayerPrefsString.GOOGLE_LOGIN) == 1)
        {
            GPGSManager.Instance.Login(false);
        }

        // WaitForSeconds uses scaled time, so the logo sound starts 0.15 s after the Init calls
        // return.
        yield return new WaitForSeconds(0.15f);
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.LOGO);
        // The integer part of normalizedTime counts completed loops, so the wait ends once the
        // current layer 0 state has played through once. A looping state also passes 1, so it ends
        // the wait too.
        yield return new WaitWhile(() => anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

        // Warm-up runs synchronously on this frame, so LoadScene is reached only after every
        // PopItem and PushItem pair has finished.
        PreLoad();

        //--- Load Scene
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Warms each pooled type with a fixed count, 2, 5, 10 or 20 instances, where the number in
    /// each helper's name is its count.
    /// </summary>
    private void PreLoad()
    {
        PreLoad_2();
        PreLoad_5();
        PreLoad_10();
        PreLoad_20();
    }

    /// <summary>
    /// Every item is popped before any is pushed back, so both instances of each type are out of
    /// the pool at the same time rather than one instance being taken and returned twice.
    /// </summary>
    private void PreLoad_2()
    {
        var explosionBlocks = new System.Collections.Generic.List<ExplosionBlock>();
        var dropShips = new System.Collections.Generic.List<Dropship>();

        for (int i = 0; i < 2; ++i)
        {       
            explosionBlocks.Add(MonoSingleton<PoolingManager>.Instance.PopItem<ExplosionBlock>());
            dropShips.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Dropship>());
        }

        for (int i = 0; i < 2; ++i)
        {      
            MonoSingleton<PoolingManager>.Instance.PushItem<Dropship>(dropShips[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<ExplosionBlock>(explosionBlocks[i]);
        }
    }

    /// <summary>
    /// Uses the same pop-all-then-push-all pattern with 5 GameDropItem instances.
    /// </summary>
    private void PreLoad_5()
    {
        var gameDropItems = new System.Collections.Generic.List<GameDropItem>();

        for (int i = 0; i < 5; ++i)
        {
            gameDropItems.Add(MonoSingleton<PoolingManager>.Instance.PopItem<GameDropItem>());
        }

        for (int i = 0; i < 5; ++i)
        {
           MonoSingleton<PoolingManager>.Instance.PushItem<GameDropItem>(gameDropItems[i]);
        }
    }

    /// <summary>
    /// Holds 10 instances of each of the seven monster types out at once, then returns all 70.
    /// </summary>
    private void PreLoad_10()
    {
        var monster001s = new System.Collections.Generic.List<Monster001>();
        var monster002s = new System.Collections.Generic.List<Monster002>();
        var monster003s = new System.Collections.Generic.List<Monster003>();
        var monster004s = new System.Collections.Generic.List<Monster004>();
        var monster005s = new System.Collections.Generic.List<Monster005>();
        var monster006s = new System.Collections.Generic.List<Monster006>();
        var monster007s = new System.Collections.Generic.List<Monster007>();

        // Each pass pops one item of every type, so after 10 passes each list holds 10 items, and
        // the push loop below reads them back by the same index.
        for (int i = 0; i < 10; ++i)
        {
            monster001s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster001>());
            monster002s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster002>());
            monster003s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster003>());
            monster004s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster004>());
            monster005s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster005>());
            monster006s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster006>());
            monster007s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Monster007>());
        }

        for (int i = 0; i < 10; ++i)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster001>(monster001s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster002>(monster002s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster003>(monster003s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster004>(monster004s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster005>(monster005s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster006>(monster006s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Monster007>(monster007s[i]);
        }
    }

    /// <summary>
    /// Holds 20 instances of each of the nine coin, shadow, bullet item, explosion and particle
    /// types at once, then returns them.
    /// </summary>
    private void PreLoad_20()
    {
        var coin001s = new System.Collections.Generic.List<Coin001>();
        var coin005s = new System.Collections.Generic.List<Coin005>();
        var coin010s = new System.Collections.Generic.List<Coin010>();
        var coinShadows = new System.Collections.Generic.List<CoinShadow>();
        var explosionMonsters = new System.Collections.Generic.List<ExplosionMonster>();
        var explosionWalls = new System.Collections.Generic.List<ExplosionWall>();
        var gameBulletItems = new System.Collections.Generic.List<GameBulletItem>();
        var particleBlockExplosions = new System.Collections.Generic.List<ParticleBlockExplosion>();
        var particleBlockMissExplosions = new System.Collections.Generic.List<ParticleBlockMissExplosion>();

        for (int i = 0; i < 20; ++i)
        {
            coin001s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Coin001>());
            coin005s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Coin005>());
            coin010s.Add(MonoSingleton<PoolingManager>.Instance.PopItem<Coin010>());
            coinShadows.Add(MonoSingleton<PoolingManager>.Instance.PopItem<CoinShadow>());
            gameBulletItems.Add(MonoSingleton<PoolingManager>.Instance.PopItem<GameBulletItem>());
            explosionMonsters.Add(MonoSingleton<PoolingManager>.Instance.PopItem<ExplosionMonster>());
            explosionWalls.Add(MonoSingleton<PoolingManager>.Instance.PopItem<ExplosionWall>());
            particleBlockExplosions.Add(MonoSingleton<PoolingManager>.Instance.PopItem<ParticleBlockExplosion>());
            particleBlockMissExplosions.Add(MonoSingleton<PoolingManager>.Instance.PopItem<ParticleBlockMissExplosion>());
        }

        // Indexes 0 to 19 exist in every list only because the pop loop above made the same 20
        // passes. If this count exceeds the pop count, the list read throws an
        // ArgumentOutOfRangeException.
        for (int i = 0; i < 20; ++i)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin001>(coin001s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin005>(coin005s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<Coin010>(coin010s[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<CoinShadow>(coinShadows[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<GameBulletItem>(gameBulletItems[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<ExplosionMonster>(explosionMonsters[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<ExplosionWall>(explosionWalls[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<ParticleBlockExplosion>(particleBlockExplosions[i]);
            MonoSingleton<PoolingManager>.Instance.PushItem<ParticleBlockMissExplosion>(particleBlockMissExplosions[i]);
        }
    }
}

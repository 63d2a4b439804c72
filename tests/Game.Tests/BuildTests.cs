using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void PoolHandsBackABlockPushedAsItsBaseTypeButNoDestroyedOne()
    {
        Harness.Boot();
        PoolingManager pool = MonoSingleton<PoolingManager>.Instance;
        GameBlockItem block = pool.PopItem<GameBlockItem>(), destroyed = pool.PopItem<GameBlockItem>();
        pool.PushItem<BaseGameBlockItem>(block);
        pool.PushItem<BaseGameBlockItem>(destroyed);
        Object.Destroy(destroyed.gameObject);
        Engine.Frame();
        Assert.Same(block, pool.PopItem<GameBlockItem>());
    }

    [Fact]
    public void SaveTextSurvivesEncryption()
    {
        string save = "{\"coin\":1000,\"list\":[1,2,3],\"name\":\"" + new string('x', 300) + "\"}";
        Assert.Equal(save, TextCrypt.AESDecrypt256(TextCrypt.AESEncrypt256(save)));
    }
}

/*
 * Covers three pieces on their own: the object pool's reuse rules after a boot, marker placement
 * along a bent line, and the save-text cipher round trip.
 */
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
        // Both go back under the base type, so popping the derived type must still find them.
        pool.PushItem<BaseGameBlockItem>(block);
        pool.PushItem<BaseGameBlockItem>(destroyed);
        // The item is destroyed after it was pushed, and the frame lets that land, so the pop must
        // skip the dead entry.
        Object.Destroy(destroyed.gameObject);
        Engine.Frame();
        Assert.Same(block, pool.PopItem<GameBlockItem>());
    }

    [Fact]
    public void MarkerPointsStayAFifthApartPastACorner()
    {
        TestLinePoint line = new GameObject("line").AddComponent<TestLinePoint>();
        line.m_arrayTransPoint = new[] { new GameObject("0").transform, new GameObject("1").transform, new GameObject("2").transform };
        line.SetPosition(new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(0.3f, 0f, 0f), new Vector3(0.3f, 0.2f, 0f) });
        // The horizontal leg is 0.3 long, so a y of 0.1 puts the third marker 0.4 along the path.
        Assert.Equal(0.1f, line.m_arrayTransPoint[2].position.y, 4);
    }

    [Fact]
    public void SaveTextSurvivesEncryption()
    {
        // The 300-character name makes the text span many cipher blocks.
        string save = "{\"coin\":1000,\"list\":[1,2,3],\"name\":\"" + new string('x', 300) + "\"}";
        Assert.Equal(save, TextCrypt.AESDecrypt256(TextCrypt.AESEncrypt256(save)));
    }
}

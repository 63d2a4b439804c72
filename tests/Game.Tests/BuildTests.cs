using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void PoolHandsBackWhatWasPushedByItsRuntimeType()
    {
        Harness.Boot();
        PoolingManager pool = MonoSingleton<PoolingManager>.Instance;
        GameBlockItem block = pool.PopItem<GameBlockItem>();
        Assert.True(block.gameObject.activeSelf);
        pool.PushItem<BaseGameBlockItem>(block);
        pool.PushItem<BaseGameBlockItem>(block);
        Assert.False(block.gameObject.activeSelf);
        Assert.Same(block, pool.PopItem<GameBlockItem>());
        Assert.NotSame(block, pool.PopItem<GameBlockItem>());
    }

    [Fact]
    public void SaveTextSurvivesEncryption()
    {
        string save = "{\"coin\":1000,\"list\":[1,2,3],\"name\":\"" + new string('x', 300) + "\"}";
        Assert.Equal(save, TextCrypt.AESDecrypt256(TextCrypt.AESEncrypt256(save)));
    }

    [Fact]
    public void MissionListHasOneRowPerMission()
    {
        Harness.Boot();
        Harness.Tap("m_btnOK");
        Harness.Tap("m_btnMission");
        var rows = Engine.AllComponents<UIMissionItem>().Where(r => r.transform.parent != null && r.transform.parent.GetComponent<Custom_Scrollrect>() != null).ToList();
        Assert.Equal(Singleton<DataManager>.Instance.mission.m_arrayMission.Length, rows.Count(r => r.gameObject.activeSelf));
    }
}

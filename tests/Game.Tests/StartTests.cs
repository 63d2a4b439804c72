/*
 * Checks start-up and local saving. A fresh boot reaches the lobby with coin and mission labels
 * filled, and quitting writes the save files. A later Boot on the same directory reads them back,
 * or starts a new game when they are empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootsToTheLobbyWithCoinsAndMissions()
    {
        Harness.Boot();
        Assert.NotNull(Harness.Find<UISceneLobby>());
        Assert.Equal(Singleton<DataManager>.Instance.common.coin.ToString(), Harness.Text("UITopPanel/m_TextCoin"));
        Assert.Matches(@"^\S.* 0/\d+$", Harness.Text("m_textMission1"));
    }

    [Fact]
    public void SaveRestartAndReadTheSameValues()
    {
        string dir = Harness.Boot();
        Harness.Tap("m_btnOK");
        Singleton<ControlManager>.Instance.common.AddCoin(-100);
        string mission = Harness.Text("m_textMission2");
        Engine.Quit();
        // Quitting writes 12 files under Data, plus PlayerPrefs.json.
        Assert.Equal(12, Directory.GetFiles(Path.Combine(dir, "Data")).Length);
        Assert.True(File.Exists(Path.Combine(dir, "PlayerPrefs.json")));

        Harness.Boot(dir);
        // Starting from 1100 coins, spending 100 leaves "1000".
        Assert.Equal("1000", Harness.Text("UITopPanel/m_TextCoin"));
        Assert.Equal(mission, Harness.Text("m_textMission2"));
    }

    [Fact]
    public void EmptySaveFilesStartAsANewGame()
    {
        string dir = Harness.Boot();
        Engine.Quit();
        // Empties every save file while keeping the files in place.
        foreach (string f in Directory.GetFiles(Path.Combine(dir, "Data"))) File.WriteAllText(f, "");
        Harness.Boot(dir);
        Assert.NotNull(Harness.Find<UISceneLobby>());
        // Blank files give the new-game values: 1100 coins and no stages cleared.
        Assert.Equal("1100", Harness.Text("UITopPanel/m_TextCoin"));
        Assert.Equal("Clear stages 0/5", Harness.Text("m_textMission1"));
    }
}

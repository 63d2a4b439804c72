/*
 * Drives the menus the way a player would: each test boots into a fresh save folder, taps buttons
 * by the end of their path, and reads the screen lines that Harness exposes. Tests that check
 * persistence call Harness.Restart on the same folder, which quits and boots again, and then read
 * the saved values back through DataManager. The helpers below first clear the daily bonus popup
 * and then pick level items by their shown number.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Screens are instantiated prefabs, so their objects appear in screen paths as
    /// "/Name(Clone)/".
    /// </summary>
    private static bool Shown(string scene) { return Harness.Screen().Any(s => s.Contains("/" + scene + "(Clone)/")); }

    private static string Coins() { return Harness.Text("UITopPanel/m_TextCoin"); }

    /// <summary>
    /// The daily bonus popup shows only when a day's bonus is due, so OK is tapped only if its
    /// button is on screen.
    /// </summary>
    private static string BootToLobby(string dir = null)
    {
        dir = Harness.Boot(dir);
        if (Harness.HasButton("UIPopupDailyBonus(Clone)/m_btnOK")) Harness.Tap("m_btnOK");
        return dir;
    }

    /// <summary>A tap on the level item of the shown chapter that carries this level number.</summary>
    private static UILevelItem Level(int number) { return Engine.AllComponents<UILevelItem>().First(i => i.m_textLevel.text == number.ToString()); }

    /// <summary>
    /// Every level item carries its own m_btnLevel, so the click goes through the item found by its
    /// level text. The one-second run lets the screen react.
    /// </summary>
    private static void TapLevel(int number)
    {
        Level(number).m_btnLevel.onClick.Invoke();
        Engine.Run(1f);
    }

    [Fact]
    public void LobbyButtonsOpenTheirScreensAndBackReturns()
    {
        BootToLobby();
        // A fresh save shows mission 3 as some label followed by "0/N".
        Assert.Matches(@"^\S.* 0/\d+$", Harness.Text("m_textMission3"));
        // The top panel's coin button is a second way into the shop.
        var targets = new[] { ("m_btnSpecialOffer", "UISceneSpecialShop"), ("m_btnMission", "UISceneMission"), ("m_btnMyinfo", "UISceneMyInfo"),
            ("m_btnStart", "UISceneChapter"), ("m_btnOption", "UISceneSetting"), ("m_btnShop", "UISceneShop"), ("UITopPanel/m_btnCoin", "UISceneShop") };
        foreach (var (button, scene) in targets)
        {
            Harness.Tap(button);
            Assert.True(Shown(scene), scene);
            // Some screens open a tutorial popup on their first visit, and it is closed only if it
            // is there.
            if (Harness.HasButton("UIPopupTutorial(Clone)/m_btnClose")) Harness.Tap("m_btnClose");
            // A screen reached from the top panel leaves through the panel's own back button,
            // while the others use Escape.
            if (button.StartsWith("UITopPanel")) Harness.Tap("UITopPanel/m_btnBack"); else Harness.Back();
            Assert.True(Shown("UISceneLobby"), scene);
        }
    }

    [Fact]
    public void DailyBonusGrantsTheDayOnceAndOkCloses()
    {
        string dir = Harness.Boot();
        // The first boot grants its bonus before the lobby is read, so coins already read 1100.
        Assert.Equal("1100", Coins());
        Assert.Equal(7, Harness.Screen().Count(s => s.Contains("UIPopupDailyBonus(Clone)/m_transRootItem/UIDailyBonusItem(Clone)/m_textCoin")));
        Assert.Contains("100", Harness.Text("UIPopupDailyBonus(Clone)/m_textExplain1"));
        Harness.Tap("m_btnOK");
        Assert.False(Shown("UIPopupDailyBonus"));

        Harness.Restart(dir);
        // After the restart on the same folder, no popup shows and the coins are unchanged, so the
        // day's bonus was paid only once.
        Assert.False(Shown("UIPopupDailyBonus"));
        Assert.Equal("1100", Coins());
    }

    [Fact]
    public void DailyBonusRollsToTheNextDayAndStartsOverAfterTheWeek()
    {
        string dir = BootToLobby();
        DataManager.Common common = Singleton<DataManager>.Instance.common;
        // Pulling the saved new-day mark back one day makes the next boot treat today as a new
        // day.
        common.refreshNewDay = common.refreshNewDay.AddDays(-1);
        Harness.Restart(dir);
        // Trace: 1100 plus the second day's 150 gives 1250.
        Assert.Equal("1250", Coins());
        Assert.Contains("150", Harness.Text("UIPopupDailyBonus(Clone)/m_textExplain1"));

        DailyBonusData[] week = Singleton<DataManager>.Instance.dailyBonus.arrayDailyBonusData;
        // With all seven days marked as taken and another day passed, the week starts over: 1250
        // plus the first day's 100 gives 1350, and only day one is marked again.
        foreach (DailyBonusData day in week) day.saveData.isGet = true;
        Singleton<DataManager>.Instance.common.refreshNewDay = Singleton<DataManager>.Instance.common.refreshNewDay.AddDays(-1);
        Harness.Restart(dir);
        Assert.Equal("1350", Coins());
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Singleton<DataManager>.Instance.dailyBonus.arrayDailyBonusData.Select(d => d.saveData.isGet));
    }

    [Fact]
    public void BackOnTheLobbyAsksToQuitNoStaysYesQuitsAndSaves()
    {
        string dir = BootToLobby();
        Harness.Back();
        Assert.True(Harness.HasButton("UIPopupExit(Clone)/m_btnYes"));
        Harness.Tap("m_btnNo");
        Assert.False(Shown("UIPopupExit"));
        Assert.True(Shown("UISceneLobby"));

        // Deleting the common save file first proves that quitting through Yes writes it anew.
        string common = Path.Combine(dir, "Data", "commonData.data");
        File.Delete(common);
        Harness.Back();
        Harness.Tap("m_btnYes");
        Assert.True(Engine.QuitRequested);
        Assert.True(File.Exists(common));
    }

    [Fact]
    public void SettingsFlipSoundAndMusicChangeLanguageAndOpenTheGuide()
    {
        string dir = BootToLobby();
        Harness.Tap("m_btnOption");
        // Each tap flips its toggle, and the toggle's image then shows the off sprite.
        Harness.Tap("m_btnSound");
        Harness.Tap("m_btnMusic");
        UISceneSetting setting = Harness.Find<UISceneSetting>();
        Assert.Equal("m_spriteOff", setting.m_toggleSound.m_imgButton.sprite.name);
        Assert.Equal("m_spriteOff", setting.m_toggleMusic.m_imgButton.sprite.name);

        // Language taps step through a fixed order. From the start the order gives Japanese, from
        // German it gives Spanish and from Dutch it gives Korean, as checked below.
        Harness.Tap("m_btnLangauge");
        Assert.Equal(SystemLanguage.Japanese, Singleton<DataManager>.Instance.common.language);
        // The sound label must show the Japanese entry of the "Settings(1)" translation row, so a
        // label that kept its old text fails here.
        string japanese = Singleton<TranslateManager>.Instance.m_arrayLanguageData.First(d => d.item == "Settings(1)").JP;
        Assert.NotEmpty(japanese);
        Assert.Equal(japanese, Harness.Text("m_textSound"));

        Harness.Tap("m_btnGameguide");
        Assert.True(Shown("UISceneGuide"));
        Harness.Back();
        Assert.True(Shown("UISceneSetting"));

        // Sound, music and language must all come back from the save after the restart.
        Harness.Restart(dir);
        Assert.False(Singleton<DataManager>.Instance.common.SFXOn);
        Assert.False(Singleton<DataManager>.Instance.common.BGMOn);
        Assert.Equal(SystemLanguage.Japanese, Singleton<DataManager>.Instance.common.language);
        Harness.Tap("m_btnOption");
        Assert.Equal("m_spriteOff", Harness.Find<UISceneSetting>().m_toggleSound.m_imgButton.sprite.name);
        // Setting the language directly lets the next tap be checked from a known starting point.
        Singleton<ControlManager>.Instance.common.SetLangueage(SystemLanguage.German);
        Harness.Tap("m_btnLangauge");
        Assert.Equal(SystemLanguage.Spanish, Singleton<DataManager>.Instance.common.language);
        Singleton<ControlManager>.Instance.common.SetLangueage(SystemLanguage.Dutch);
        Harness.Tap("m_btnLangauge");
        Assert.Equal(SystemLanguage.Korean, Singleton<DataManager>.Instance.common.language);
    }

    [Fact]
    public void ChapterShowsTheSavedLevelsAndSelectsOnlyOpenOnes()
    {
        BootToLobby();
        LevelData[] levels = Singleton<DataManager>.Instance.stage.arrayChapter[0].arrayLevel;
        // These saved states are edited before the chapter screen opens, so it must build its
        // items from them: level 1 cleared with 2 of 3 stars, level 2 open, level 3 left locked.
        levels[0].saveData.state = STAGE_STATE.CLEAR;
        levels[0].saveData.star = 2;
        levels[1].saveData.state = STAGE_STATE.OPEN;
        Harness.Tap("m_btnStart");
        Assert.Equal(levels.Length, Engine.AllComponents<UILevelItem>().Count);
        Assert.Equal("m_spriteComplete", Level(1).m_imgPad.sprite.name);
        Assert.Equal(new[] { true, true, false }, Level(1).m_arrayStar.Select(s => s.m_objEnable.activeSelf));
        Assert.Equal("m_spriteOpen", Level(2).m_imgPad.sprite.name);
        Assert.Equal("m_spriteLock", Level(3).m_imgPad.sprite.name);
        // With nothing picked yet, the newest open level, 2, is the one selected.
        Assert.Equal("2", Harness.Text("m_textLevelValue"));

        TapLevel(1);
        Assert.Equal("1", Harness.Text("m_textLevelValue"));
        // Level 3 is locked, so tapping it neither changes the selection nor leaves the chapter
        // screen.
        TapLevel(3);
        Assert.Equal("1", Harness.Text("m_textLevelValue"));
        Assert.True(Shown("UISceneChapter"));

        UISceneChapter chapter = Harness.Find<UISceneChapter>();
        // On the first chapter the previous button sits at x 1200.
        Assert.Equal(1200f, chapter.m_btnPrev.transform.localPosition.x);
        Harness.Tap("m_btnNext");
        Assert.Equal("Chapter 2", Harness.Text("m_textChapterName"));
        Harness.Tap("m_btnPrev");
        Assert.Equal("Chapter 1", Harness.Text("m_textChapterName"));

        // Level 1 is already selected, so this second tap opens the Ready screen.
        TapLevel(1);
        Assert.True(Shown("UISceneReady"));
    }

    [Fact]
    public void ReadyShowsTheEquipmentBuysAppliesAndOpensItsScreens()
    {
        string dir = BootToLobby();
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        // The equipment guide appears on the first visit to Ready; after the restart it must not
        // return.
        Assert.True(Harness.HasButton("UIPopupTutorialEquip(Clone)/m_btnClose"));
        Harness.Tap("m_btnClose");
        Assert.Equal("Chapter 1", Harness.Text("UISceneReady(Clone)/m_textChapterName"));
        Assert.Equal("1", Harness.Text("UISceneReady(Clone)/m_textLevelValue"));
        Assert.Equal("0", Harness.Text("m_textMineralCount"));
        Assert.Equal("Extra life", Harness.Text("UIReadyEquipItem(Clone)/m_textName"));
        Assert.Equal("0/5", Harness.Text("UIReadyEquipItem(Clone)/text_expValue"));

        Harness.Tap("m_btnEquipe");
        // Trace: the price of 300 taken from 1100 leaves 800 coins.
        Assert.Equal("300", Harness.Text("UIPopupBuyItem(Clone)/m_textPrice"));
        Harness.Tap("m_btnBuy");
        Assert.Equal("800", Coins());
        Assert.Equal("x1", Harness.Text("UIPopupBuyItem(Clone)/m_textItemCount"));
        Harness.Tap("m_btnExit");
        Assert.False(Shown("UIPopupBuyItem"));
        Assert.Equal("x1", Harness.Text("UIReadyEquipItem(Clone)/m_textCount"));
        // Once the item is owned, the same button equips it, which sets the check mark instead of
        // opening the buy popup.
        Harness.Tap("m_btnEquipe");
        Assert.True(Harness.Find<UIReadyEquipItem>().m_objCheck.activeSelf);
        Assert.False(Shown("UIPopupBuyItem"));

        foreach (var (button, scene) in new[] { ("m_btnMission", "UISceneMission"), ("m_btnConstellation", "UISceneConstellation"), ("m_btnGuide", "UISceneGuide") })
        {
            Harness.Tap(button);
            Assert.True(Shown(scene), scene);
            if (Harness.HasButton("UIPopupTutorial(Clone)/m_btnClose")) Harness.Tap("m_btnClose");
            Harness.Back();
            Assert.True(Shown("UISceneReady"), scene);
        }

        Harness.Restart(dir);
        // The purchase and the owned count of one survive the restart.
        Assert.Equal("800", Coins());
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        Assert.False(Shown("UIPopupTutorialEquip"));
        Assert.Equal("x1", Harness.Text("UIReadyEquipItem(Clone)/m_textCount"));
    }

    [Fact]
    public void BuyItemRefusesShortCoinsAndTakesTheExactPrice()
    {
        BootToLobby();
        Harness.Tap("m_btnStart");
        Harness.Tap("m_btnPlay");
        Harness.Tap("m_btnClose");
        // With 299 coins, one short of the 300 price, the buy is refused and nothing changes.
        Singleton<ControlManager>.Instance.common.SetCoin(299);
        Harness.Tap("m_btnEquipe");
        Harness.Tap("m_btnBuy");
        Assert.Equal(299, Singleton<DataManager>.Instance.common.coin);
        Assert.Equal("x0", Harness.Text("UIPopupBuyItem(Clone)/m_textItemCount"));

        Singleton<ControlManager>.Instance.common.SetCoin(300);
        // With exactly 300 coins the buy goes through and leaves 0.
        Harness.Tap("m_btnBuy");
        Assert.Equal(0, Singleton<DataManager>.Instance.common.coin);
    }
}

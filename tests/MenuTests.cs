/*
 * Checks the menu side of the game through GameSession: loading into the menu, the save file and
 * its reload, the midnight sign-in rollover, focus and quit, music and settings, and the chapter
 * pages with their level locks. Each test builds a new session. Seed edits the save data, Start
 * launches with a command list and Run sends more commands to the running game. Results are read
 * from the echoed "> screen" and "> world" dumps or from game.Data. Loaded waits for the menu, and
 * CloseSign dismisses the sign-in panel a new save opens with.
 */
using System;
using System.IO;
using Xunit;

public class MenuTests
{
    public const string Loaded = "wait 2.5";
    public const string CloseSign = "click SignPanel/btnClose";

    /// <summary>
    /// Adds every entry of a dynamic list, each cast to int; with all 25 level locks at 1 the sum
    /// is 25.
    /// </summary>
    static int Sum(dynamic list)
    {
        int sum = 0;
        foreach (int v in list)
        {
            sum += v;
        }
        return sum;
    }

    [Fact]
    public void StartCountsToTheMenuWithMusic()
    {
        // 120 frames in all: the first dump shows loading at 58%, and the second is the menu.
        string output = new GameSession().Start("frames 60", "screen", "frames 60", "screen", "world");
        Assert.Contains("loadingText \"58%\"", output);
        // Keeps only the text from the last screen command on, so just the final dumps are
        // checked.
        string menu = output.Substring(output.LastIndexOf("> screen"));
        Assert.Contains("btnStartGame", menu);
        Assert.DoesNotContain("LoadingPanel", menu);
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [playing]", menu);
    }

    [Fact]
    public void SavesAreWrittenAndReadBack()
    {
        GameSession game = new GameSession();
        // Turns music off and clicks nuLock; after the reload the lock sum shows all 25 levels
        // set.
        game.Start(Loaded, CloseSign, "click MainPanel/btnMusic", "click MainPanel/nuLock");
        Assert.True(File.Exists(game.SavePath));
        // Money is set between the two Starts. The second launch must show it alongside the music
        // and locks the first run wrote.
        game.Seed(d => d.pMoney = 1234.0);
        string output = game.Start(Loaded, "click MainPanel/btnShop", "screen", "world");
        Assert.False((bool)game.Data.pMusic);
        Assert.Equal(25, Sum(game.Data.pLevelLock));
        Assert.Contains("musicOff", output);
        Assert.Contains("coinText \"1234\"", output);
        Assert.DoesNotContain("[playing]", output);
    }

    [Fact]
    public void AFileSaveDidNotWriteStopsTheStart()
    {
        GameSession game = new GameSession();
        Directory.CreateDirectory(Path.GetDirectoryName(game.SavePath));
        // Overwrites the save with text that is not a save, so loading throws and the menu never
        // appears.
        File.WriteAllText(game.SavePath, "not a save");
        string output = game.Start(Loaded, "screen");
        Assert.Contains("Exception: ", output);
        Assert.DoesNotContain("MainPanel", output);
    }

    [Fact]
    public void MidnightAdvancesAClaimedDayOnly()
    {
        GameSession game = new GameSession();
        game.Seed(d =>
        {
            // The next-midnight time lies a minute in the past and today's claims are marked done.
            // The launch rolls over to day 2 and clears both claim flags.
            d.pTomorrowZeroTime = DateTime.Now.AddMinutes(-1).ToString();
            d.pSign = true;
            d.pDoubleSign = true;
            d.pSignOne = true;
        });
        string output = game.Start(Loaded, "screen");
        Assert.Contains("Error: 零点刷新", output);
        Assert.Equal(2, (int)game.Data.pSignDay);
        Assert.False((bool)game.Data.pSign || (bool)game.Data.pDoubleSign);
        Assert.Contains("txtTitle \"第2天\"\n      txtDes \"100\"\n      imgProp [Coin]\n      select", output);

        // The day is now unclaimed, its flags cleared by the first launch, so the same past time
        // must not advance the day again.
        game.Seed(d => d.pTomorrowZeroTime = DateTime.Now.AddMinutes(-1).ToString());
        game.Start(Loaded);
        Assert.Equal(2, (int)game.Data.pSignDay);
        // A third launch with no seeding also keeps day 2.
        game.Start(Loaded);
        Assert.Equal(2, (int)game.Data.pSignDay);
    }

    [Fact]
    public void FocusMutesAndSavesAndEscapeQuits()
    {
        GameSession game = new GameSession();
        // Escape quits, so the screen command after it is never echoed.
        string output = game.Start(Loaded, "focus off", "world", "focus on", "world", "key Escape", "screen");
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [playing, muted]", output);
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [playing]\n", output.Substring(output.LastIndexOf("> world")));
        Assert.DoesNotContain("> screen", output);
        string saved = null;
        // Seed hands the stored data back. The offline time written on focus loss matches
        // game.Data and is under a minute old.
        game.Seed(d => saved = d.pOffLineTime);
        Assert.Equal((string)game.Data.pOffLineTime, saved);
        Assert.True(DateTime.Now - DateTime.Parse(saved) < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void MenuMusicAndSettings()
    {
        GameSession game = new GameSession();
        string output = game.Start(Loaded, CloseSign, "click MainPanel/btnMusic", "world", "click MainPanel/btnSetting", "screen",
            "click MainPanel/settingPanel/btnHideSetting", "click MainPanel/btnMusic", "world", "screen");
        Assert.Contains("[stopped]", output);
        Assert.Contains("  settingPanel\n    btnHideSetting", output);
        string last = output.Substring(output.LastIndexOf("> world"));
        Assert.Contains("[playing]", last);
        Assert.Contains("musicOn", last);
        Assert.DoesNotContain("settingPanel", last);
        Assert.True((bool)game.Data.pMusic);
    }

    [Fact]
    public void ChapterCardsOpenTheirLevelsWithTheSavedLocks()
    {
        GameSession game = new GameSession();
        // Opens level 2 only; level 3 keeps its lock.
        game.Seed(d => d.pLevelLock[1] = 1);
        string output = game.Start(Loaded, CloseSign, "click MainPanel/PageView/MovePanel/Chapter1/BtnLevel", "screen",
            "drag MainPanel/PageView 50", "wait 2", "drag MainPanel/PageView 300", "drag MainPanel/PageView 300", "screen",
            "click MainPanel/PageView/MovePanel/Chapter1/BtnLevel", "screen",
            "click MainPanel/levelPanel/levelItems/Level3", "screen", "click TipPanel/btn_Back",
            "click MainPanel/levelPanel/levelItems/Level2", "screen");
        // Splitting on the echo puts the output after the i-th screen command in steps[i].
        string[] steps = output.Split("> screen");
        // Before any drag, the Chapter1 card's button does not open the level panel.
        Assert.DoesNotContain("levelPanel", steps[1]);
        Assert.Contains("MovePanel @(0.5, 0.0)", steps[2]);
        Assert.Contains("levelPanel", steps[3]);
        Assert.Contains("Level2\n        Text \"2\"\n      Level3\n        Text \"3\"\n        imgLock", steps[3]);
        Assert.Contains("remindText \"关卡未解锁\"", steps[4]);
        Assert.DoesNotContain("levelPanel", steps[5]);
        // Choosing the open level 2 closes the panel, and the menu shows it as 1-2.
        Assert.Contains("Text \"当前关卡1-2\"", steps[5]);

        output = game.Run("click MainPanel/PageView/MovePanel/Chapter1/BtnLevel", "click MainPanel/levelPanel/btnClose", "screen");
        Assert.DoesNotContain("levelPanel", output.Substring(output.LastIndexOf("> screen")));
    }

    [Fact]
    public void StartNeedsAnOpenChapter()
    {
        GameSession game = new GameSession();
        // Starting before any drag only brings up the tip.
        string output = game.Start(Loaded, CloseSign, "click MainPanel/btnStartGame", "screen");
        Assert.Contains("remindText \"关卡未解锁\"", output);
        output = game.Run("click TipPanel/btn_Back", "drag MainPanel/PageView 300", "drag MainPanel/PageView 300",
            "drag MainPanel/PageView 300", "drag MainPanel/PageView -300", "screen", "drag MainPanel/PageView 300",
            "click MainPanel/btnStartGame", "screen");
        // Three right drags then a left one leave MovePanel at -300. One more right drag lets
        // btnStartGame start level 1.
        Assert.Contains("MovePanel @(-300.0, 0.0)", output);
        Assert.DoesNotContain("MainPanel", output.Substring(output.LastIndexOf("> screen")));
        Assert.Contains("lText \"1\"", output);
        Assert.Equal(1, (int)game.Data.pLevel);
    }
}

/*
 * Drives whole level runs through GameSession and checks what they leave behind. Level seeds the
 * save so every level is open, then builds the menu commands that open level n. Each test then
 * sends timed input with Run and checks the printed "world" and "screen" dumps, the save fields in
 * game.Data, and live panel fields reached with Get. Pos pulls a coordinate triple for one object
 * out of a dump. Commands play out in order on one session, so waits add up from Go. A drag begun
 * with "mouse down" stays held until a later "mouse up".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class GameplayTests
{
    public const string Go = "click GamePanel/clickStart";
    /// <summary>
    /// Presses at x 540, lets two frames pass and moves to x 1000 without releasing, so the drag
    /// stays held. Tests that must miss the props use it. Using it again in the same session needs
    /// a "mouse up" first, as the second run of the cancel test sends.
    /// </summary>
    public const string SteerAway = "mouse down 540 900\nframes 2\nmouse move 1000 900";

    /// <summary>
    /// With every level open, the commands that start level n from the menu.
    /// </summary>
    public static string[] Level(GameSession game, int n)
    {
        // Opens all 25 level locks and sets pSignOne. Tests that need other locks call Seed again
        // after Level, as the tunnel test does.
        game.Seed(d =>
        {
            for (int i = 0; i < 25; i++)
            {
                d.pLevelLock[i] = 1;
            }
            d.pSignOne = true;
        });
        List<string> commands = new List<string> { MenuTests.Loaded };
        // Five levels per chapter, zero-based: n 1 to 5 gives chapter 0 and n 25 gives chapter 4.
        // n is expected in 1 to 25 to match the seeded locks.
        int chapter = (n - 1) / 5;
        // Drags once per step between the chapter and index 2. For chapter 0 the loop runs for i 0
        // and 1, giving two +300 drags. For chapter 4 it counts down 4, 3, giving two -300 drags.
        // Chapter 2 needs none.
        for (int i = chapter; i != 2; i += chapter < 2 ? 1 : -1)
        {
            commands.Add(chapter < 2 ? "drag MainPanel/PageView 300" : "drag MainPanel/PageView -300");
        }
        commands.Add("click MainPanel/PageView/MovePanel/Chapter" + (chapter + 1) + "/BtnLevel");
        // Level within its chapter, 1 to 5: n 7 gives (6 % 5) + 1 = 2.
        commands.Add("click MainPanel/levelPanel/levelItems/Level" + ((n - 1) % 5 + 1));
        commands.Add("click MainPanel/btnStartGame");
        commands.Add("wait 1");
        return commands.ToArray();
    }

    /// <summary>
    /// The last position `world` printed for an object.
    /// </summary>
    public static float[] Pos(string output, string name)
    {
        // Matches the name followed by a bracketed triple of signed decimals, as in "Lu01 (0.0,
        // 0.0, 40.0)". The name is escaped so it matches literally. As a plain substring it would
        // also match inside a longer name, which is why callers pass "  Camera" with its indent.
        MatchCollection m = Regex.Matches(output, Regex.Escape(name) + @" \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)");
        // Takes the last match, so an object printed more than once gives its final position. With
        // no match the index is -1, the indexer throws and the test fails.
        GroupCollection g = m[m.Count - 1].Groups;
        // Parses with the invariant culture so the dot stays the decimal separator whatever the
        // machine's locale.
        return new[] { float.Parse(g[1].Value, CultureInfo.InvariantCulture), float.Parse(g[2].Value, CultureInfo.InvariantCulture), float.Parse(g[3].Value, CultureInfo.InvariantCulture) };
    }

    [Fact]
    public void TapStartsTheRunAndADragSteersWithinTheRoad()
    {
        GameSession game = new GameSession();
        string output = game.Start(Level(game, 1));
        // One sequence of dumps: before Go, a second after Go, after steering right, and after
        // steering far left. It then pauses, releases the mouse while paused, resumes and moves
        // right again.
        output = game.Run("wait 1", "world", Go, "wait 1", "world", SteerAway, "wait 1", "world", "mouse move 100 900", "wait 2", "world",
            "click GamePanel/btnPause", "mouse up", "frames 1", "click PausePanel/btnCon", "mouse move 1000 900", "wait 1", "world");
        string[] worlds = GameSession.Blocks(output, "world");
        Assert.Equal(0f, Pos(worlds[1], "Player0")[2]);
        // Precision 0 rounds both values to whole units, so the player is roughly 8 units along a
        // second after Go.
        Assert.Equal(8f, Pos(worlds[2], "Player0")[2], 0);
        // The pointer travels 460 right and then 900 left, yet x stops at +3.5 and -3.5, the same
        // distance each side.
        Assert.Equal(3.5f, Pos(worlds[3], "Player0")[0]);
        Assert.Equal(-3.5f, Pos(worlds[4], "Player0")[0]);
        // The mouse was released during the pause, so the move after resuming no longer steers and
        // x stays at -3.5.
        Assert.Equal(-3.5f, Pos(worlds[5], "Player0")[0]);
    }

    [Fact]
    public void StagesLayOutTheirRoadsRingAndTunnel()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        // No Go here: the layout is checked two seconds after the level loads, before the run
        // starts.
        string output = game.Run("wait 2", "world");
        Assert.Contains("Lu01 (0.0, 0.0, 0.0)", output);
        Assert.Contains("Lu01 (0.0, 0.0, 40.0)", output);
        Assert.Contains("Finish (0.0, 0.0, 50.0)", output);
        Assert.Contains("Text (0.0, 0.0, 50.0) \"0 / 10\"", output);
        Assert.Contains("suidao (0.0, 0.0, 400.0)", output);
        Assert.Contains("Form1 (0.0, 0.0, 15.0)", output);
        Assert.Contains("ball1 (1.0, 0.0, 17.0)", output);
    }

    [Fact]
    public void PloughedPropsFillTheRingAndPassTheStage()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        string output = game.Run(Go, "wait 7.5", "world", "wait 4", "world", "screen");
        Assert.Contains("Text (0.0, 0.0, 50.0) \"20 / 10\"", output);
        // The expected coins are 20 * (20 / 10) * 1.1 = 44, built from the counter's 20 and 10.
        // The pause test sees the same 44 reach pMoney.
        Assert.Equal(20 * (20 / 10f) * 1.1f, (float)game.Get("UIManage", "Instance").GetPanel("GamePanel").coinCount, 0);
        string passed = GameSession.Last(output, "world") + GameSession.Last(output, "screen");
        Assert.Contains("Lu011 (0.0, 0.0, 50.0)", passed);
        Assert.Contains("E_Salvo", passed);
        // line1 is gone and the player has passed the finish at z 50.
        Assert.DoesNotContain("line1", passed);
        Assert.True(Pos(passed, "Player0")[2] > 50);
    }

    [Fact]
    public void AirBigBallAndPickupsDoTheirParts()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        // Waits add up from Go, so the dumps fall at 1.5, 13.5, 16.5, 44.5 and 48.5 seconds.
        string output = game.Run(Go, "wait 1.5", "world", "wait 12", "world", "wait 3", "world", "wait 28", "world", "wait 4", "world");
        string[] worlds = GameSession.Blocks(output, "world");
        Assert.Contains("  PlayerCube (", worlds[1]);
        Assert.Contains("Air (0.0, 1.5, 80.0)", worlds[2]);
        Assert.Contains("scale (1.5, 1.5, 1.5)", worlds[3]);
        Assert.Contains("Air (9.0, 1.5, 140.0)", worlds[3]);
        Assert.Contains("ball2 (0.0, 0.0, 10", worlds[3]);
        Assert.Contains("BigBall (0.0, 4.0, 275.0)", worlds[4]);
        // Four seconds later the BigBall is no longer at that spot.
        Assert.DoesNotContain("BigBall (0.0, 4.0, 275.0)", worlds[5]);
        Assert.Contains("candy1 (2.5, ", worlds[5]);
    }

    [Fact]
    public void BoostButtonsSpendOnlyWhileRunningAndNotTwice()
    {
        GameSession game = new GameSession();
        string[] start = Level(game, 1);
        // Runs after Level's Seed, adding two of each boost on top of the open levels.
        game.Seed(d =>
        {
            d.MagnetCount = 2;
            d.GiantCount = 2;
        });
        game.Start(start);
        // Clicks before Go must cost nothing. After Go each button is pressed twice, the second
        // giant press a second later, and each count may drop by one only.
        string output = game.Run("click GamePanel/btnMagnet", "click GamePanel/btnGaint", "screen", Go, "wait 0.5",
            "click GamePanel/btnMagnet", "click GamePanel/btnMagnet", "click GamePanel/btnGaint", "wait 1", "click GamePanel/btnGaint", "screen", "world");
        // The first screen, taken before Go, still shows both counts at x2.
        Assert.Contains("btnMagnet\n    count \"x2\"\n  btnGaint\n    count \"x2\"", output);
        Assert.Contains("btnMagnet\n    count \"x1\"\n  btnGaint\n    count \"x1\"", GameSession.Last(output, "screen"));
        Assert.Equal(1, (int)game.Data.MagnetCount);
        Assert.Equal(1, (int)game.Data.GiantCount);
        Assert.Contains("scale (1.5, 1.5, 1.5)", output);
        Assert.Contains("  chitie (", output);
        // ball1 lies at x 1.0 in the layout test; here it is found at x 1.2 instead.
        Assert.DoesNotContain("ball1 (1.0,", output);
        Assert.Contains("ball1 (1.2,", output);
    }

    [Fact]
    public void TooFewPropsFailAndTheReviveCountDecidesWhatFollows()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        // SteerAway keeps the player off the props, and by 9.5 s the run has failed with the
        // revive countdown at 3, then 2 a second later. The first revive returns to the run.
        // Cancelling 14 s later brings up the twiceRes offer, and taking it and waiting 22 s ends
        // on the level result with no revive panel.
        string output = game.Run(Go, SteerAway, "wait 9.5", "world", "screen", "wait 1", "screen", "click ResurgencePanel/btnResurgence", "wait 2", "screen",
            "wait 14", "click ResurgencePanel/btnCancel", "screen", "click ResurgencePanel/twiceRes/btnTResurgence", "wait 22", "screen");
        string[] screens = GameSession.Blocks(output, "screen");
        Assert.Contains("Text (0.0, 0.0, 50.0) \"失败\"", GameSession.Last(output, "world"));
        Assert.Contains("ResurgencePanel\n  btnResurgence\n  btnCancel\n  t_number \"3\"", screens[1]);
        Assert.Contains("t_number \"2\"", screens[2]);
        Assert.DoesNotContain("ResurgencePanel", screens[3]);
        Assert.DoesNotContain("line1", screens[3]);
        Assert.Contains("twiceRes\n    btnTResurgence", screens[4]);
        Assert.DoesNotContain("ResurgencePanel", screens[5]);
        Assert.Contains("t_Level \"第1关\"", screens[5]);
        Assert.Equal(3, (int)game.Get("UIManage", "Instance").GetPanel("GamePanel").rCount);
    }

    [Fact]
    public void CancelOrTimeOutShowsTheResultAndASecondStartBuildsAfresh()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        // Drags only to x 800 and never releases before the second run; the result then shows
        // t_Coin 1.
        string output = game.Run(Go, "mouse down 540 900", "frames 2", "mouse move 800 900", "wait 9.5", "click ResurgencePanel/btnCancel", "screen",
            "click ResultPanel/btnGet", "screen", "world");
        Assert.Contains("t_Coin \"1\"", output);
        Assert.Contains("btnStartGame", GameSession.Last(output, "screen"));
        // Collecting the result returns to the menu, and the stage objects are gone from the
        // world.
        Assert.DoesNotContain("Lu01", GameSession.Last(output, "world"));

        // "mouse up" and a frame end the drag left held from the first run, so SteerAway starts a
        // new one. This time the revive prompt is left to run out.
        output = game.Run("click MainPanel/btnStartGame", "wait 1", "world", Go, "mouse up", "frames 1", SteerAway, "wait 9.5", "screen", "wait 3.5", "screen");
        Assert.Contains("Lu01 (0.0, 0.0, 40.0)", output);
        Assert.Contains("Text (0.0, 0.0, 50.0) \"0 / 10\"", output);
        Assert.Contains("t_number", output);
        // Timing out leads to the result panel with no coin and no revive panel left.
        Assert.Contains("ResultPanel", GameSession.Last(output, "screen"));
        Assert.Contains("t_Coin \"0\"", GameSession.Last(output, "screen"));
        Assert.DoesNotContain("ResurgencePanel", GameSession.Last(output, "screen"));
    }

    [Fact]
    public void PauseFreezesTimeTogglesMusicAndPaysOnTheWayBack()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        string output = game.Run(Go, "wait 11", "click GamePanel/btnPause", "world", "wait 1", "world", "click PausePanel/btnMusic", "world",
            "click PausePanel/btnMusic", "click PausePanel/btnCon", "wait 0.5", "world");
        string[] worlds = GameSession.Blocks(output, "world");
        // While paused, z does not change over a second of waiting.
        Assert.Equal(Pos(worlds[1], "Player0")[2], Pos(worlds[2], "Player0")[2]);
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [stopped]", worlds[3]);
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [playing]", worlds[4]);
        Assert.True(Pos(worlds[4], "Player0")[2] > Pos(worlds[2], "Player0")[2]);

        output = game.Run("click GamePanel/btnPause", "click PausePanel/btnMain", "wait 1", "screen");
        // Leaving for the main menu pays the 44 coins worked out in the plough test.
        Assert.Equal(44.0, (double)game.Data.pMoney);
        Assert.Contains("btnStartGame", output);
        Assert.DoesNotContain("GamePanel", GameSession.Last(output, "screen"));
    }

    /// <summary>
    /// Sums money, both boost counts and lock entries 3 and 5 into one number, so a change to any
    /// of them shows as a change in the sum.
    /// </summary>
    static double Riches(dynamic d)
    {
        return (double)d.pMoney + (int)d.MagnetCount + (int)d.GiantCount + (int)d.pLockList[3] + (int)d.pLockList[5];
    }

    [Fact]
    public void TheTunnelLoadsTheNextLevelAndABoxInTheRingOpensTheBoxPanel()
    {
        GameSession game = new GameSession();
        string[] start = Level(game, 1);
        // Locks levels 2 to 25 again after Level opened them all, leaving only level 1 open so the
        // test can see level 2 unlock.
        game.Seed(d =>
        {
            for (int i = 1; i < 25; i++)
            {
                d.pLevelLock[i] = 0;
            }
        });
        game.Start(start);
        // After 80 seconds Level2 is laid at z 430 and its counter at 480. That is 50 further on,
        // the same offset as level 1's finish at 50.
        string output = game.Run(Go, "wait 80", "screen", "world");
        Assert.Contains("  clickAgain\n", output);
        Assert.Contains("lText \"2\"\n  nText \"3\"", output);
        Assert.Contains("BoxPanel\n", output);
        Assert.Contains("  Level2 (0.0, 0.0, 430.0)", output);
        Assert.Contains("Text (0.0, 0.0, 480.0) \"0 / 10\"", output);
        Assert.Equal(2, (int)game.Data.pLevel);
        // pLevelLock is zero-based: index 1 is level 2, now open, while level 3 at index 2 stays
        // locked.
        Assert.Equal(1, (int)game.Data.pLevelLock[1]);
        Assert.Equal(0, (int)game.Data.pLevelLock[2]);

        double before = Riches(game.Data);
        output = game.Run("click BoxPanel/closeIma/btn_Ad", "screen");
        double once = Riches(game.Data);
        // The second ad click finds the button inactive, so Riches must not rise a second time.
        output += game.Run("click BoxPanel/closeIma/btn_Ad", "click BoxPanel/openIma/btn_Back", "screen", Go, "click GamePanel/clickAgain", "wait 3", "world");
        Assert.Contains("not active: BoxPanel/closeIma/btn_Ad", output);
        Assert.DoesNotContain("openIma []", output);
        Assert.DoesNotContain("BoxPanel", GameSession.Last(output, "screen"));
        Assert.False((bool)game.Get("UIManage", "Instance").GetPanel("GamePanel").b_UseBox);
        Assert.Contains("Camera (0.0, 13.0, ", output);
        Assert.True(Pos(output, "Player0")[2] > 400);
        double after = 0;
        // Reads the data again through Seed; the sum must equal the one after the first click.
        game.Seed(d => after = Riches(d));
        Assert.True(once > before);
        Assert.Equal(once, after);
    }

    [Fact]
    public void AfterAFifthLevelTheNextChapterAndItsThemeFollow()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 5));
        // Level 5 is the last of chapter 1. After it, the page view sits at -300 with DragLevel 1,
        // the menu's second level item reads 2-1, and Theme2 and Level6 are laid out.
        string output = game.Run(Go, "wait 85", "screen", "world");
        Assert.Contains("lText \"1\"\n  nText \"2\"", output);
        dynamic menu = game.Get("UIManage", "Instance").GetPanel("MainPanel");
        Assert.Equal("当前关卡2-1", (string)menu.levelItemArray[1].textLevel.text);
        Assert.Equal(-300f, (float)game.Get("PageView", "instance").tranMovePanel.localPosition.x);
        Assert.Contains("  Theme2 (", output);
        Assert.DoesNotContain("  Theme1 (", output);
        Assert.Contains("  Level6 (", output);
        Assert.Equal(1, (int)game.Get("PageView", "instance").DragLevel);
        Assert.Equal(6, (int)game.Data.pLevel);
        // Index 5 of the zero-based locks is level 6.
        Assert.Equal(1, (int)game.Data.pLevelLock[5]);
    }

    [Fact]
    public void LevelTwentyFiveEndsWithTheFinishPanelAndADoublePay()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 25));
        // Level 25 has no next level, so instead of Level26 the finishPanel appears.
        string output = game.Run(Go, "wait 90", "screen", "click GamePanel/finishPanel/btnFinish", "screen");
        Assert.Contains("  finishPanel\n    btnFinish", output);
        Assert.DoesNotContain("Level26", output);
        Assert.Contains("t_Level \"第25关\"", output);
        int coins = (int)game.Get("UIManage", "Instance").GetPanel("GamePanel").coinCount;
        Assert.True(coins > 0);
        output = game.Run("click ResultPanel/btnDouble", "screen");
        // A new session starts with no money, so pMoney after btnDouble is exactly twice
        // coinCount.
        Assert.Equal(2.0 * coins, (double)game.Data.pMoney);
        Assert.Contains("btnStartGame", output);
    }

    [Fact]
    public void TheCameraFollowsAndTheKeysLowerOrRaiseIt()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        string output = game.Run(Go, "wait 1", "world", "key Q", "wait 3", "world", "key W", "wait 3", "world");
        string[] worlds = GameSession.Blocks(output, "world");
        // The camera trails the player by 10 units in z, within one decimal place.
        Assert.Equal(Pos(worlds[1], "Player0")[2] - 10, Pos(worlds[1], "  Camera")[2], 1);
        // Height is 10 while following, 8 after Q and 13 after W, so W does not simply undo Q.
        Assert.Equal(new[] { 10f, 8f, 13f }, new[] { Pos(worlds[1], "  Camera")[1], Pos(worlds[2], "  Camera")[1], Pos(worlds[3], "  Camera")[1] });
    }

    [Fact]
    public void LevelAgainLaysTheStagesOutAgain()
    {
        GameSession game = new GameSession();
        game.Start(Level(game, 1));
        game.Run(Go, "wait 12");
        // Called directly on the level manager 12 seconds into the run, not through a button.
        game.Get("LevelManger", "Instance").LevelAgain();
        string output = game.Run("wait 2", "world");
        Assert.Contains("Text (0.0, 0.0, 50.0) \"0 / 10\"", output);
        // Counts the indented "  ball1 (" entries: splitting gives one more piece than matches,
        // hence the -1. Exactly 20 are present after the re-lay.
        Assert.Equal(20, output.Split("  ball1 (").Length - 1);
    }
}

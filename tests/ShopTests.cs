/*
 * Exercises the shops, the free boost offer, the daily sign-in and a chapter card through
 * GameSession. Purchases are made by clicking panel paths, with Items holding the long path to the
 * skins in ShopPanel. Results are checked in the screen dumps and in game.Data, where pLockList
 * holds one entry per skin, Skin1 at index 0. Each test starts a new session, whose coins begin at
 * 0 as the first screen shows.
 */
using System;
using Xunit;

public class ShopTests
{
    const string Items = "ShopPanel/sPanel/Scroll View/Viewport/Content/Commodity/";

    [Fact]
    public void TheShopSellsCoinAndAdSkinsAndKeepsTheChosenOne()
    {
        GameSession game = new GameSession();
        // With no money, buying Skin1 brings up the tip and leaves its lock at 0.
        string output = game.Start(MenuTests.Loaded, MenuTests.CloseSign, "click MainPanel/btnShop", "click " + Items + "Skin1/btnAd", "screen");
        Assert.Contains("coinText \"0\"", output);
        Assert.Contains("remindText \"金钱不足\"", output);
        Assert.Equal(0, (int)game.Data.pLockList[0]);

        // Two ad clicks raise the coins to 1000. Buying Skin1 spends them to 0 and shows it as
        // canuse and in the award panel.
        output = game.Run("click TipPanel/btn_Back", "click ShopPanel/btnAD", "click ShopPanel/btnAD", "screen", "click " + Items + "Skin1/btnAd", "screen");
        Assert.Contains("coinText \"1000\"", output);
        Assert.Contains("coinText \"0\"", GameSession.Last(output, "screen"));
        Assert.Contains("Skin1\n              canuse", GameSession.Last(output, "screen"));
        Assert.Contains("Image [Skin1]\n      Text \"x1\"", GameSession.Last(output, "screen"));
        Assert.Equal(0.0, (double)game.Data.pMoney);

        // Skin7 needs two ad clicks, the first showing 1/2, and Skin2 cannot be bought with no
        // money. Choosing Skin1 marks it in use and swaps the player object to Player1.
        output = game.Run("click AwardPanel/btnGain", "click " + Items + "Skin7/btnAd", "screen", "click " + Items + "Skin7/btnAd",
            "click " + Items + "Skin2/btnAd", "click " + Items + "Skin1/canuse", "screen", "world", "click ShopPanel/btnBack", "screen");
        Assert.Contains("text \"1/2\"", output);
        Assert.Contains("Skin1\n              using\n            Skin2\n              btnAd\n", output);
        Assert.Contains("Skin7\n              canuse", output);
        Assert.Equal(0, (int)game.Data.pLockList[1]);
        Assert.Contains("  Player1 (", GameSession.Last(output, "world"));
        Assert.DoesNotContain("ShopPanel", GameSession.Last(output, "screen"));
        Assert.Contains("Skin1\n              using\n            Skin2", game.Run("click MainPanel/btnShop", "screen"));

        // A new Start reloads the save: pUse is 1 and the GamePanel's player is Player1.
        output = game.Start(MenuTests.Loaded, "click MainPanel/btnShop", "screen");
        Assert.Equal(1, (int)game.Data.pUse);
        Assert.Contains("Skin1\n              using\n", output);
        Assert.Equal("Player1", (string)game.Get("UIManage", "Instance").GetPanel("GamePanel").mPlayer.name);
    }

    [Fact]
    public void TheSecondShopSellsAtItsPriceAndCountsAds()
    {
        GameSession game = new GameSession();
        game.Start(MenuTests.Loaded, MenuTests.CloseSign);
        // Shown directly, since no menu click opens ShopPanel2 here.
        game.Get("UIManage", "Instance").GetPanel("ShopPanel2").Show();
        // Lock1 is tried with no money, then after four ad clicks; Lock7 is clicked once.
        string output = game.Run("click ShopPanel2/sPanel/Lock/Lock1/btnAd", "click ShopPanel2/btnAD", "click ShopPanel2/btnAD", "click ShopPanel2/btnAD",
            "click ShopPanel2/btnAD", "screen", "click ShopPanel2/sPanel/Lock/Lock1/btnAd", "click ShopPanel2/sPanel/Lock/Lock7/btnAd", "screen");
        Assert.Contains("不够钱", output);
        Assert.Contains("coinText \"1000\"", output);
        Assert.Contains("Lock1\n        text \"1000\"\n        image [Coin]\n        btnAd", output);
        string last = GameSession.Last(output, "screen");
        Assert.Contains("coinText \"0\"", last);
        // Once bought, Lock1 loses its btnAd but keeps its price and coin image.
        Assert.Contains("Lock1\n        text \"1000\"\n        image [Coin]\n      Lock2", last);
        Assert.Contains("Lock7\n        text \"1/2\"\n        image [AD]\n        btnAd", last);
        // Lock1 is pLockList index 0 and Lock7 index 6.
        Assert.Equal(1, (int)game.Data.pLockList[0]);

        output = game.Run("click ShopPanel2/sPanel/Lock/Lock7/btnAd", "click ShopPanel2/btnBack", "screen");
        Assert.Equal(1, (int)game.Data.pLockList[6]);
        Assert.DoesNotContain("ShopPanel2", GameSession.Last(output, "screen"));
    }

    [Fact]
    public void FreeBoostsGiveOneOfEachAndTheAwardPanelClearsOnClose()
    {
        GameSession game = new GameSession();
        string output = game.Start(MenuTests.Loaded, MenuTests.CloseSign, "click MainPanel/btnProp", "click FreeShopPanel/btnAd", "screen",
            "click AwardPanel/btnGain", "screen");
        // The award lists the giant and magnet boosts once each and replaces the FreeShopPanel.
        Assert.Contains("AwardPanel\n  btnGain\n  Award1\n    Image [Gaint]\n      Text \"x1\"\n  Award2\n    Image [Magnet]\n      Text \"x1\"", output);
        Assert.DoesNotContain("FreeShopPanel", output.Substring(output.IndexOf("AwardPanel")));
        Assert.DoesNotContain("AwardPanel", GameSession.Last(output, "screen"));
        dynamic award = game.Get("UIManage", "Instance").GetPanel("AwardPanel");
        // Closing the award clears both slots of its path and count arrays.
        Assert.Equal(new[] { "", "" }, (string[])award.AwardPath);
        Assert.Equal(new[] { 0, 0 }, (int[])award.AwardCount);

        // Two right drags reach level 1's chapter, as Level does for chapter 0, so the run's boost
        // buttons show the gained x1.
        output = game.Run("drag MainPanel/PageView 300", "drag MainPanel/PageView 300", "click MainPanel/btnStartGame", "screen");
        Assert.Contains("btnMagnet\n    count \"x1\"\n  btnGaint\n    count \"x1\"", output);
    }

    [Fact]
    public void SignInPaysTheDayThenItsDoubleReward()
    {
        GameSession game = new GameSession();
        string output = game.Start(MenuTests.Loaded, "click SignPanel/btnGet", "screen", "click AwardPanel/btnGain", "click SignPanel/btnDoubleGet", "screen");
        string[] screens = GameSession.Blocks(output, "screen");
        // After the plain claim the double button appears and the red dot stays.
        Assert.Contains("btnSign\n    redDot", screens[1]);
        Assert.Contains("SignPanel\n  btnDoubleGet\n", screens[1]);
        Assert.Contains("txtDes \"100\"\n      imgProp [Coin]\n      imgDoubleGet\n      select", screens[1]);
        Assert.Contains("Text \"x50\"", screens[1]);
        Assert.Contains("SignPanel\n  btnClose\n", screens[2]);
        Assert.Contains("imgHasGet\n      select", screens[2]);
        Assert.DoesNotContain("redDot", screens[2]);
        // The day's 100 coins and the double claim together leave 150.
        Assert.Equal(150.0, (double)game.Data.pMoney);
        Assert.True((bool)game.Data.pDoubleSign);

        output = game.Run("click SignPanel/btnClose", "screen", "click MainPanel/btnSign", "screen");
        Assert.DoesNotContain("SignPanel", GameSession.Blocks(output, "screen")[1]);
        Assert.Contains("SignPanel", GameSession.Blocks(output, "screen")[2]);
        // A new launch with both claims done does not open the sign-in panel.
        Assert.DoesNotContain("SignPanel", game.Start(MenuTests.Loaded, "screen"));
    }

    [Theory]
    [InlineData(2, 1)]
    [InlineData(7, 4)]
    public void TheDoubleRewardOfASkinDayUnlocksThatSkin(int day, int skinIndex)
    {
        GameSession game = new GameSession();
        // Days 2 and 7 reward a skin; the double claim unlocks only that one of the 9 locks, index
        // 1 or 4.
        game.Seed(d => d.pSignDay = day);
        string output = game.Start(MenuTests.Loaded, "click SignPanel/btnGet", "click AwardPanel/btnGain", "click SignPanel/btnDoubleGet", "screen");
        Assert.Contains("Image [Skin" + (skinIndex + 1) + "]", output);
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(i == skinIndex ? 1 : 0, (int)game.Data.pLockList[i]);
        }
        // Day 7's card is marked with select7 rather than the usual imgHasGet.
        Assert.Contains(day == 7 ? "select7" : "imgHasGet\n      select", output);
    }

    [Fact]
    public void AChapterCardShowsItsChapterAndCallsBack()
    {
        GameSession game = new GameSession();
        game.Start(MenuTests.Loaded, MenuTests.CloseSign);
        // Loads the Test/ChapterCard prefab and clones it by reflection. The generic-parameter
        // count 0 picks the non-generic Instantiate(Object) over the generic overload.
        dynamic card = game.Type("UnityEngine.Object").GetMethod("Instantiate", 0, new[] { game.Type("UnityEngine.Object") })
            .Invoke(null, new object[] { game.Type("UnityEngine.Resources").GetMethod("Load", 0, new[] { typeof(string) }).Invoke(null, new object[] { "Test/ChapterCard" }) });
        card.name = "Card";
        // Parents the card under the canvas without keeping its world position, so it lays out as
        // UI.
        card.transform.SetParent(game.Get("UIManage", "Instance").pCanvas.transform, false);
        int calls = 0;
        Action callback = () => calls++;
        // The card takes the game's Global.VoidDelegate type, so the lambda is rebound to it with
        // CreateDelegate, and SetParameter is given chapter 2.
        card.GetComponent(game.Type("ChapterItem")).SetParameter(2, (dynamic)Delegate.CreateDelegate(game.Type("Global.VoidDelegate"), callback.Target, callback.Method));
        // One frame lets the card show its chapter before the dump, and the click must call back
        // exactly once.
        string output = game.Run("frames 1", "screen", "click Card/btn");
        Assert.Contains("Card\n  title [Chapter2Name]\n  level \"当前关卡：2-1\"\n  btn\n  lock", output);
        Assert.Equal(1, calls);
    }
}

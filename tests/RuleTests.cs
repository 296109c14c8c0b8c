/*
 * Checks the game's rules end to end through the test host. Each test starts the game, drives it
 * with script commands to Run (taps, drags, waits), then compares Board, Money, hero.userData and
 * UI texts with the expected values. Restart and Away change hero.userData before host.Quit so the
 * change goes into the save, then Start reads that save back, which also tests that it persists.
 * Helpers keep tap sequences short: OpenBox forces a chosen random reward and NextPay waits for
 * one payout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: money arithmetic, prices, merges, purchases, boosts,
/// offline earnings, the tutorial's saved step, the save's encoding, ad routing, the shop's tool
/// rows and language lookups.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// The last line printed by "show" is the newest message, which the tests compare with
    /// "message: " plus a language entry.
    /// </summary>
    string Message => Run("show").Split('\n').Last();
    /// <summary>
    /// Pads the given cat levels with empty (0) places to the board's 12, so Places(30, 30, 2, 1)
    /// is those four followed by eight zeros; more than 12 levels makes Repeat throw.
    /// </summary>
    static List<int> Places(params int[] cats) => cats.Concat(Enumerable.Repeat(0, 12 - cats.Length)).ToList();

    void Restart(Action<UserData> edit)
    {
        edit(hero.userData);
        host.Quit();
        Start();
    }

    /// <summary>Quits, then dates the save's moneyTime back (saveData only moves it forward), and
    /// starts again as after that time away.</summary>
    void Away(double seconds, Action<UserData> edit)
    {
        edit(hero.userData);
        host.Quit();
        EditSave(d => d.moneyTime = DateTime.Now.AddSeconds(-seconds));
        Start();
    }

    /// <summary>Taps the ready box until it opens the wanted reward (the game picks one at random).</summary>
    void OpenBox(Component panel)
    {
        // Up to 60 taps. The loop stops as soon as the wanted panel opens, and the assert fails if
        // it never does.
        for (int i = 0; i < 60 && !panel.gameObject.activeSelf; i++)
        {
            // The other reward panels are hidden each round so that a box opened earlier does not
            // block the next tap.
            foreach (Component other in new Component[] { ui.onlineget4UI, ui.onlineget5UI, ui.onlinediamondUI, ui.onlinelvupUI })
                other.gameObject.SetActive(false);
            // Dates the last free box back past its cooldown so every tap finds it ready.
            hero.userCom.lastOnlineFree = Fun.Now.AddSeconds(-globalData.onlineCD - 1);
            Run("tap box");
        }
        Assert.True(panel.gameObject.activeSelf);
    }

    /// <summary>Runs frames until the money changes (one cat's pay) and returns the change.</summary>
    double NextPay()
    {
        // Ten seconds of game time is the limit. If nothing pays in that time, the result is 0.
        double before = Money, end = Time.time + 10;
        while (Money == before && Time.time < end)
            host.Frame();
        return Money - before;
    }

    [Fact]
    public void MoneyArithmeticAtItsEdges()
    {
        void Check(float b, int e, float bb, int ee)
        {
            Fun.checkE(b, e, out float rb, out int re);
            Assert.Equal((bb, ee), (rb, re));
        }
        // checkE normalises mantissa and exponent: 1500e0 becomes 1.5e3 and 0.5e3 becomes 5e2,
        // zero collapses to 0e0, and a negative value keeps its sign.
        Check(1500, 0, 1.5f, 3);
        Check(0.5f, 3, 5, 2);
        Check(0, 7, 0, 0);
        Check(-250, 0, -2.5f, 2);

        Assert.Equal("999", Fun.moneyToABC(999, 0));
        Assert.Equal("999", Fun.moneyToABC(9.99f, 2));
        Assert.Equal("1K", Fun.moneyToABC(1000, 0));
        // Digits are cut, not rounded: 1999 shows as 1.99K.
        Assert.Equal("1.99K", Fun.moneyToABC(1.999f, 3));
        Assert.Equal("12.5K", Fun.moneyToABC(1.25f, 4));
        Assert.Equal("999.99K", Fun.moneyToABC(9.99999f, 5));
        // After K, M, B and T, every further factor of 1000 gets a two-letter suffix. e = 15 is
        // "aa" and e = 93 (15 + 3·26) wraps past "az" to "ba".
        Assert.Equal(new[] { "1M", "1B", "1T", "1aa", "1ab" },
            new[] { 6, 9, 12, 15, 18 }.Select(e => Fun.moneyToABC(1, e)));
        Assert.Equal("1ba", Fun.moneyToABC(1, 15 + 3 * 26));

        Assert.Equal("00:00", Fun.showMS(-5));
        Assert.Equal("01:05", Fun.showMS(65));
        // Negative times clamp to zero, and minutes do not roll into hours: 3600 s shows as 60:00.
        Assert.Equal("60:00", Fun.showMS(3600));
    }

    [Fact]
    public void PricesGrowPerCatAndToolsChangeIncomeAndPrices()
    {
        // Money is read right after a start: a cat placed then pays its first coins 2 s later.
        StartPlayed(d => { d.catUserData = Places(); d.moneyb = 1; d.moneye = 4; });
        Assert.Equal("100", ui.catHomePrice.text);
        double before = Money;
        Run("tap cathomeRoot");
        Assert.Equal(before - 100, Money, 0.01);
        // Each cat bought raises the next price by 7%: 100 then 107, then 114 (114.49 cut down).
        Assert.Equal("107", ui.catHomePrice.text);

        Restart(d => { });
        Assert.Equal(1, hero.userData.catBuyNum[1]);
        Assert.Equal("107", ui.catHomePrice.text);
        before = Money;
        Run("tap cathomeRoot");
        Assert.Equal(before - 107, Money, 0.01);
        Assert.Equal("114", ui.catHomePrice.text);

        Run("tap shop", "tap toggleTool", "tap tool_10000/btn_buy", "tap tool_10001/btn_buy", "tap shopCloseButton");
        Assert.Equal((1.1f, 0.95f), (hero.userCom.tool1, hero.userCom.tool2));
        // Tool 1 multiplies income by 1.1 and tool 2 multiplies prices by 0.95: 114.49 · 0.95 =
        // 108.77, shown as 108.
        Assert.Equal("108", ui.catHomePrice.text);
        Restart(d => { });
        before = Money;
        Run("tap cathomeRoot");
        // The restart checks that both the purchase count and the tools were kept.
        Assert.Equal(before - 100 * 1.07 * 1.07 * 0.95, Money, 0.01);

        // One pay is 4 coins times the 1.1 tool, so 4.4. The ratio must be a whole number because
        // several cats may pay in the same frame.
        double pay = NextPay() / (4 * 1.1);
        Assert.True(pay > 0 && Math.Abs(pay - Math.Round(pay)) < 0.01, "a level 1 cat paid " + pay * 4.4);
    }

    [Fact]
    public void MergesRefuseAtTheTopAndDropsOnEmptyPlacesWaitForTheTutorial()
    {
        Start();
        Restart(d => d.newbie = 3);
        Assert.Equal(3, CGuideClip.inst.heroStep);
        // Step 3 of the tutorial refuses the drag of the start cat onto an empty place and shows
        // message 1503.
        Run("drag 0 1");
        Assert.Equal(Places(1), Board);
        Assert.Equal("message: " + Language.GetLang(1503), Message);

        // Level 30 is the top (maxLv), so two level 30 cats do not merge. The refusal changes
        // neither the board nor the saved places.
        Restart(d => { d.newbie = -1; d.maxLv = 30; d.catUserData = Places(30, 30, 2, 1); });
        Run("drag 0 1");
        Assert.Equal(Places(30, 30, 2, 1), Board);
        Assert.Equal(Places(30, 30, 2, 1), hero.userData.catUserData);
        Assert.Equal("message: " + Language.GetLang(1122), Message);

        // Cats of different levels swap places (2 and 1 become 1 and 2), and a cat dragged onto an
        // empty place moves there.
        Run("drag 2 3");
        Assert.Equal(Places(30, 30, 1, 2), Board);
        Run("drag 3 4");
        Assert.Equal(Places(30, 30, 1, 0, 2), Board);
        Assert.Equal(Board, hero.userData.catUserData);
    }

    [Fact]
    public void BuyingWithTooLittleMoneyOrTooFewDiamondsChangesNothing()
    {
        // 9.9e1 is 99 coins, one short of the 100 price.
        StartPlayed(d => { d.catUserData = Places(); d.maxLv = 5; d.moneyb = 9.9f; d.moneye = 1; d.diamond = 22; });
        Run("tap cathomeRoot");
        Assert.Equal("message: " + Language.GetLang(1103), Message);
        Assert.Equal(Places(), Board);
        Assert.Equal(99, Money, 0.01);
        Assert.Empty(hero.userData.catBuyNum);
        Assert.Equal("100", ui.catHomePrice.text);

        // The shop state for levels 3, 4 and 5 is fixed before the diamond purchases are tried.
        Assert.Equal((2, 2, 0), (hero.userCom.catLevelParma[3].buyStat, hero.userCom.catLevelParma[4].buyStat, hero.userCom.catLevelParma[5].buyStat));
        Run("tap shop", "tap cat_4/btn_buy");
        Assert.Equal("message: " + Language.GetLang(1107), Message);
        Assert.Equal(22, hero.userData.diamond);
        Assert.Equal(Places(), Board);

        // The level 3 cat costs 20 of the 22 diamonds, and the cat lands on the first empty place.
        // The level 4 cat costs more than 22, so it shows message 1107.
        Run("tap cat_3/btn_buy");
        Assert.Equal(2, hero.userData.diamond);
        Assert.Equal("2", ui.txtDiamond.text);
        Assert.Equal(Places(3), Board);
        Assert.Equal(99, Money, 0.01);
    }

    [Fact]
    public void SpeedBoostCostsDiamondsAddsTimeAndIsCapped()
    {
        StartPlayed(d => d.diamond = 9);
        Run("tap btnSpeed", "tap diamondButton");
        Assert.Equal(6, hero.userData.diamond);
        // Each tap costs 3 diamonds and adds 150 s. The range leaves room for time passing between
        // taps.
        Assert.InRange(hero.userData.getSpeed2Have(), 148, 150);
        Run("tap diamondButton");
        Assert.Equal(3, hero.userData.diamond);
        Assert.InRange(hero.userData.getSpeed2Have(), 298, 300);

        // With 1700 s already left, one more 150 s would give 1850, which the cap cuts to 1800.
        hero.userData.adSpeedEndTime = Fun.Now.AddSeconds(1700);
        Run("tap diamondButton");
        Assert.Equal(0, hero.userData.diamond);
        Assert.InRange(hero.userData.getSpeed2Have(), 1798, 1800);

        // With no diamonds left the tap only shows message 1107, and the time just keeps running
        // down.
        Run("tap diamondButton");
        Assert.Equal("message: " + Language.GetLang(1107), Message);
        Assert.Equal("0", ui.txtDiamond.text);
        Assert.InRange(hero.userData.getSpeed2Have(), 1797, 1800);
    }

    [Fact]
    public void OfflineEarningsPayOnceOnCloseAndTwiceAfterTheAd()
    {
        // One level 1 cat earns 2 coins a second; 10000 s away counts as the 7200 s cap.
        const double off = 2 * 7200;
        Start();
        Away(10000, d => { });
        Assert.True(ui.offgetUI.gameObject.activeSelf);
        // 14400 coins shows as 1.44e4, that is "14.4K".
        Assert.Equal(Fun.moneyToABC(1.44f, 4), ui.offgetUI.getmoney.text);
        double before = Money;
        Run("tap offgetUI/get2Button");
        // The upper margin allows for a couple of ordinary pays during the frames. While the
        // tutorial runs, the double reward comes without an ad.
        Assert.InRange(Money - before, 2 * off - 0.1, 2 * off + 8.1);
        Assert.False(ui.offgetUI.gameObject.activeSelf);
        Assert.DoesNotContain("reward video shown", log.ToString());
        // The tap that closed the panel does not finish the tutorial step waiting behind it.
        Run("wait 0.2");
        Assert.Equal((0, Language.GetLang(1801)), (CGuideClip.inst.heroStep, CGuideClip.inst.readmetext.text));

        // With the tutorial done (newbie -1), closing pays the single amount, and only the double
        // reward needs an ad.
        Away(10000, d => d.newbie = -1);
        before = Money;
        Run("tap offgetUI/closeButton");
        Assert.InRange(Money - before, off - 0.1, off + 8.1);
        Assert.False(ui.offgetUI.gameObject.activeSelf);

        Away(10000, d => { });
        before = Money;
        Run("tap offgetUI/get2Button");
        Assert.InRange(Money - before, 2 * off - 0.1, 2 * off + 8.1);
        Assert.False(ui.offgetUI.gameObject.activeSelf);
        Assert.Contains("reward video shown", log.ToString());
    }

    [Fact]
    public void TutorialResumesPastTheMergeAfterARestart()
    {
        Start();
        // Two screen taps move the tutorial on, then a cat is bought and merged with the start cat
        // into one level 2 cat.
        Run("tap 750 1500", "tap 750 1500", "tap cathomeRoot", "drag 0 1", "wait 1");
        Assert.Equal(Places(0, 2), Board);
        host.Quit();
        Start();
        // The saved step, the guide's step and its current step all come back as 5, past the
        // merge.
        Assert.Equal((5, 5), (CGuideClip.inst.heroStep, hero.userData.newbie));
        Assert.Equal(5, CGuideClip.inst.nowStep);
    }

    [Fact]
    public void SaveIsEncodedWithJjaAndReadBackWithJje()
    {
        Start();
        hero.userData.diamond = 7;
        hero.userData.tools2 = 2;
        host.Quit();
        string text = File.ReadAllText(Path.Combine(saveDir, "ud.dat"));
        // The encoded file holds neither plain field names nor valid JSON, and only jje turns it
        // back into JSON.
        Assert.DoesNotContain("diamond", text);
        Assert.ThrowsAny<JsonException>(() => JObject.Parse(text));
        JObject save = JObject.Parse(CChangeStr.jje(text));
        Assert.Equal((7, 2, 0), ((int)save["diamond"], (int)save["tools2"], (int)save["newbie"]));
        Assert.Equal(Places(1), save["catUserData"].ToObject<List<int>>());

        Start();
        Assert.Equal((7, 2), (hero.userData.diamond, hero.userData.tools2));

        // Non-ASCII characters and a tab check that jja changes the text and that jje restores
        // every character.
        string s = "{\"a\":\"Caf\u00e9 \u00ff\t\"}";
        Assert.NotEqual(s, CChangeStr.jja(s));
        Assert.Equal(s, CChangeStr.jje(CChangeStr.jja(s)));
    }

    [Fact]
    public void RewardedAdsReachThePanelThatAskedOrFailAfterOneRetry()
    {
        StartPlayed();
        // A rewarded ad on the speed panel adds the same 150 s as one diamond tap.
        Run("tap btnSpeed", "tap adButton", "wait 0.2");
        Assert.InRange(hero.userData.getSpeed2Have(), 148, 150);
        Run("tap addspeedUI/closeButton", "wait 1");

        OpenBox(ui.onlineget5UI);
        Run("tap onlineget5UI/getButton", "wait 0.2");
        Assert.True(ui.online5Icon.activeSelf);
        Assert.False(ui.onlineget5UI.gameObject.activeSelf);

        // The free ad cat: REWARD_CLOSE after REWARD_COMPLETE must not reach the shop's rewardFailed.
        hero.userCom.lastADCatTime = Fun.Now.AddSeconds(-globalData.adCatCD - 1);
        // The ad cat joins the start cat, giving two level 1 cats, and StandIn records no errors.
        Run("wait 1", "tap shop", "tap cat_1/btn_buy", "wait 0.3");
        Assert.Equal(2, Board.Count(c => c == 1));
        Assert.Empty(StandIn.errors);
        Run("tap shopCloseButton");

        // With CATS_NO_AD set the reward never arrives, so the next request must fail.
        Environment.SetEnvironmentVariable("CATS_NO_AD", "1");
        OpenBox(ui.onlineget4UI);
        int asked = Regex.Matches(log.ToString(), "reward_should_show").Count;
        Run("wait 1", "tap onlineget4UI/getButton");
        // After 7.5 s the black ad cover and the panel are still up while the retry waits. One
        // second later both close with message 1121, and no cat is given.
        host.Wait(7.5);
        Assert.True(ui.adBlack.activeSelf);
        Assert.True(ui.onlineget4UI.gameObject.activeSelf);
        host.Wait(1);
        Assert.False(ui.adBlack.activeSelf);
        Assert.False(ui.onlineget4UI.gameObject.activeSelf);
        Assert.Equal("message: " + Language.GetLang(1121), Message);
        Assert.Empty(hero.userCom.freeCats);
        Assert.Equal(2, Board.Count(c => c > 0));
        // Exactly two new reward requests: the first try and one retry.
        Assert.Equal(asked + 2, Regex.Matches(log.ToString(), "reward_should_show").Count);
    }

    [Fact]
    public void ShopToolRowsAfterAPurchase()
    {
        StartPlayed(d => { d.catUserData = Places(); d.moneyb = 1; d.moneye = 4; });
        Run("tap shop", "tap toggleTool");
        ToolShopOne Row(int key) => StandIn.FindActive("tool_" + key).GetComponent<ToolShopOne>();
        // Rows alternate: even positions show tool 1, odd ones tool 2, one level per pair.
        ToolShopOne bought = Row(10000), next = Row(10002), other = Row(10001), otherLocked = Row(10003);
        // Packs a row's shown state into one string, so the tool 2 rows can be compared before and
        // after the purchase.
        string State(ToolShopOne r) => string.Join("|", r.idx, r.lv, r.nm.text, r.price.text, r.text_get.gameObject.activeSelf, r.btn_buy.gameObject.activeSelf, r.btn_buy.enabled);
        string[] others = { State(other), State(otherLocked) };
        Assert.False(next.btn_buy.enabled);

        // Buying tool 1's first level marks that row as got (text 1204) and unlocks the next tool
        // 1 row at level 1 for 5K.
        Run("tap tool_10000/btn_buy");
        Assert.Equal(1, hero.userData.tools1);
        Assert.True(bought.text_get.gameObject.activeSelf);
        Assert.Equal(Language.GetLang(1204), bought.text_get.text);
        Assert.False(bought.btn_buy.gameObject.activeSelf);
        Assert.Equal((1, 1, "5K"), (next.idx, next.lv, next.price.text));
        Assert.True(next.btn_buy.gameObject.activeSelf && next.btn_buy.enabled);
        Assert.False(next.text_get.gameObject.activeSelf);
        Assert.Equal(others, new[] { State(other), State(otherLocked) });

        double before = Money;
        // The locked tool 2 row and the tool 1 level 2 row, not reached yet, both ignore taps, and
        // the money stays the same.
        Run("tap tool_10003/btn_buy", "tap tool_10004/btn_buy");
        Assert.Equal((1, 0), (hero.userData.tools1, hero.userData.tools2));
        Assert.Equal(before, Money, 0.01);
    }

    [Fact]
    public void LanguageReplacesPlaceholdersAndFormatsArguments()
    {
        Start();
        // Every {=id} is replaced by its entry, and the text around it is kept.
        Assert.Equal(Language.GetLang(1103) + " / " + Language.GetLang(1107) + ".", Language.GetServerLang("{=1103} / {=1107}."));
        Assert.Equal("Not enough coins!", Language.GetLang(1103));
        // An unknown id gives an empty string, with or without format arguments.
        Assert.Equal("a-b", Language.GetServerLang("a-{=99999}b"));
        Assert.Equal("Box opens in 01:30", Language.GetLang(1109, Fun.showMS(90)));
        Assert.Equal(string.Empty, Language.GetLang(99999, 1));
    }
}

/*
 * Opens each menu panel from its main-menu button, then checks its labels, its effect on User's
 * balances and the TK_ and [sound] lines it writes to the log. Open and Close wrap Press with the
 * checks every panel shares: opening puts the panel on top of the stack with the effect hidden,
 * and closing empties the stack and shows the effect again.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
    private void Open(string button, UIType type)
    {
        Press(button);
        Assert.Equal(type, UIManager.Instance.PeekUi().type);
        Assert.False(EffectShown);
    }

    private void Close(string button)
    {
        Press(button);
        Assert.Null(UIManager.Instance.PeekUi());
        Assert.True(EffectShown);
    }

    private static void Step(string button)
    {
        // A down followed at once by an up is a single tap on the hold-to-repeat buttons.
        Press(button, "down");
        Press(button, "up");
    }

    [Fact]
    public void AtmExchangesCoinsWithinTheCapAndTheBalance()
    {
        User.ChangeCoin(2500);
        Open("atmButton", UIType.UI_ATM);
        Assert.Equal(1, Count("TK_PLAY_INSERT_AD label=ClickATM"));
        // The rate is 1000 coins per dollar and the daily cap is 500. Exchanging a zero amount
        // changes nothing.
        Assert.Equal("1000", Label("cashRateText"));
        Assert.Equal("0/500", Label("dailyLimitNum"));
        Press("exchangeButton");
        Assert.Equal(2500, User.Coin);
        // Three taps reach only 2 because 2500 coins cover 2 dollars at 1000 each. Minus stops at
        // 0.
        for (int i = 0; i < 3; i++) Step("addButton");
        Assert.Equal("2", Label("exchangeNum"));
        for (int i = 0; i < 3; i++) Step("minusButton");
        Assert.Equal("0", Label("exchangeNum"));

        User.ChangeCoin(7500);
        // Holding add for 38 frames with 10000 coins repeats the step. The 30 frames after release
        // check that repeating stops at 3, which costs 3000 coins.
        Press("addButton", "down");
        Frames(38);
        Press("addButton", "up");
        Frames(30);
        Assert.Equal("3", Label("exchangeNum"));
        Assert.Equal("3000", Label("needCoinNum"));
        // 10000 minus 3000 leaves 7000. The picked amount resets to 0 after the exchange.
        Press("exchangeButton");
        Assert.Equal(7000, User.Coin);
        Assert.Equal(3, User.Dollar);
        Assert.Equal("3/500", Label("dailyLimitNum"));
        Assert.Equal("3", Label("Cash/Text"));
        Assert.Equal("0", Label("exchangeNum"));
        Assert.Equal(1, Count("TK_ATM_CASH label=3"));
        Assert.Equal(1, Count("[sound] ATM"));

        // Switching to diamonds changes the cap to 50. One diamond takes 100 coins, so 7000
        // becomes 6900.
        Press("swithcButton");
        Assert.Equal("0/50", Label("dailyLimitNum"));
        Step("addButton");
        Press("exchangeButton");
        Assert.Equal(1, User.Diamond);
        Assert.Equal(6900, User.Coin);
        Assert.Equal("1/50", Label("dailyLimitNum"));
        Close("closeButton");
    }

    [Fact]
    public void RankListPlacesThePlayerByDollars()
    {
        User.UserName = "Ann";
        User.ChangeDollar(100);
        Open("rankButton", UIType.UI_RANK);
        Transform rows = Find("Content").transform;
        // The list always has 10 rows. The first three show their rankNumN medal, and later rows
        // show a number instead. With 100 dollars the player lands in row 8, between the fixed
        // names.
        Assert.Equal(10, rows.childCount);
        Assert.True(rows.GetChild(0).Find("rankNum1").gameObject.activeSelf);
        Assert.Equal("Lucky", rows.GetChild(0).Find("IDText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(rows.GetChild(2).Find("rankNum3").gameObject.activeSelf);
        Assert.False(rows.GetChild(3).Find("rankNum3").gameObject.activeSelf);
        Assert.Equal("4", rows.GetChild(3).Find("normalRnakNum/rankNum").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Ann", rows.GetChild(7).Find("IDText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(": 100", rows.GetChild(7).Find("dollarNum").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Kai", rows.GetChild(9).Find("IDText").GetComponent<UnityEngine.UI.Text>().text);
        Close("CloseButton");

        // At 5 dollars the tenth row changes from Kai to Eva.
        User.ChangeDollar(-95);
        Open("rankButton", UIType.UI_RANK);
        Assert.Equal("Eva", Find("Content").transform.GetChild(9).Find("IDText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void CashCardShowsTheDollars()
    {
        User.ChangeDollar(42);
        Open("cashCardButton", UIType.UI_CASH_CARD);
        Assert.Equal(1, Count("TK_CLICK_CASH_CARD"));
        Assert.Equal("42", Label("Cash/Text"));
        Close("closeButton");
    }

    [Fact]
    public void GiftVideoGrantsCoinsThenCoolsDown()
    {
        // The countdown text only exists while the gift video is cooling down.
        Assert.Null(Find("giftPackageButton/Text"));
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Open("giftPackageButton", UIType.UI_GIFT_PACKAGE);
        Press("vedioButton");
        WatchVideo();
        Assert.Equal(500, User.Coin);
        // The culture is changed after the reward is granted, and the countdown is read under
        // th-TH.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // The next ad is 30 minutes out, so about 1800 seconds remain and the label starts at
        // 00:29.
        Assert.InRange((GiftPackagePanel.NextAdTime - DateTime.Now).TotalSeconds, 1790, 1800);
        Assert.StartsWith("00:29:", Label("giftPackageButton/Text"));

        // A press during the cooldown must not show a second video.
        Press("vedioButton");
        WatchVideo();
        Assert.Equal(1, Count("rewarded video YOUR_REWARDED_AD_UNIT_ID shows"));
        Close("closeButton");

        // Once NextAdTime has passed, one frame is enough to remove the countdown.
        GiftPackagePanel.NextAdTime = DateTime.Now.AddSeconds(-1);
        Frames(1);
        Assert.Null(Find("giftPackageButton/Text"));
    }
}

/*
 * Checks the rotary panel's dollar and video spins. Spin sets itemRates so that only slot index 2
 * has weight, which makes every spin land there and pay 100 diamonds. It then starts the spin,
 * waits 300 frames for the wheel to stop and confirms the reward dialog.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RotaryTests : GameTest
{
    private static void Spin(string button)
    {
        Top<RotaryPanel>().itemRates = new[] { 0, 0, 1000, 0, 0, 0, 0, 0 };
        Press(button);
        Frames(300);
        Press("okButton");
    }

    [Fact]
    public void DollarSpinGrantsAtOnceAndStopsOnItsSlot()
    {
        User.ChangeDollar(25);
        Press("rotaryButton");
        // The dollar spin costs 10 dollars and pays 100 diamonds as soon as it is pressed, before
        // the wheel stops.
        Top<RotaryPanel>().itemRates = new[] { 0, 0, 1000, 0, 0, 0, 0, 0 };
        Press("DollarButton");
        Assert.Equal(15, User.Dollar);
        Assert.Equal(100, User.Diamond);
        // While the wheel turns, both close and a second spin are ignored, so the dollars stay at
        // 15 and the panel stays on top.
        Press("CloseButton");
        Press("DollarButton");
        Assert.Equal(15, User.Dollar);
        Assert.Equal(UIType.UI_ROTARY, UIManager.Instance.PeekUi().type);

        Frames(300);
        // Slot index 2 comes to rest at about 90 degrees.
        Assert.InRange(Find("rotary").transform.eulerAngles.z, 88f, 92f);
        Assert.Contains("[animation] zhizheng", log.ToString());
        Assert.Equal("rotaryDiamond", Find("rewardImage").GetComponent<Image>().sprite.name);
        Assert.Equal("+ 100", Label("rewardNum"));
        Assert.Equal("100", Label("Diamond/diamondText"));
        Press("okButton");
        Assert.Null(Find("towLevelPanel"));

        // At 5 dollars, below the cost, no spin starts.
        User.ChangeDollar(-10);
        Press("DollarButton");
        Assert.Equal(5, User.Dollar);
        Assert.False(Top<RotaryPanel>().startRotate);
    }

    [Fact]
    public void VideoSpinsAreFiveADayAndEveryFifthSpinShowsAnInterstitial()
    {
        User.ChangeDollar(10);
        Press("rotaryButton");
        Spin("DollarButton");
        for (int i = 0; i < 4; i++)
        {
            Spin("AdButton");
        }
        // Six spins in all, one dollar spin and five video spins, give one interstitial. The daily
        // counter falls from 1/5 to 0/5, and 6 × 100 diamonds make 600.
        Assert.Equal(1, Count("TK_PLAY_INSERT_AD label=Rotary"));
        Assert.Equal("1/5 days", Label("AdButton/times"));
        Spin("AdButton");
        Assert.Equal("0/5 days", Label("AdButton/times"));
        Assert.Equal(600, User.Diamond);
        int videos = Regex.Matches(log.ToString(), "rewarded video .* shows").Count;
        // With no video spins left, pressing AdButton shows no further video.
        Press("AdButton");
        Assert.Equal(videos, Regex.Matches(log.ToString(), "rewarded video .* shows").Count);
    }
}

/*
 * Drives the main menu through the shared GameTest helpers and checks that what the player chooses
 * is kept across a Restart. Each test acts on the live scene and then asserts on UI objects, on
 * User fields, on the captured log text and on the top of the UIManager stack. A Restart after an
 * action shows that the name, the voice and shake switches and the claimed sign-in day are kept
 * between runs. Frames(n) lets a number of frames pass, so timed animations can be sampled
 * part-way through.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void NameIsAskedOnceAndKept()
    {
        // On a first run the name prompt is open and the effect is hidden. Pressing ok with an
        // empty field keeps the prompt open and leaves the name empty.
        Assert.NotNull(Find("inputNameImage"));
        Assert.False(EffectShown);
        Press("okButton");
        Assert.NotNull(Find("inputNameImage"));
        Assert.Equal("", User.UserName);

        Find("InputField").GetComponent<InputField>().text = "Ann";
        Press("okButton");
        // A non-empty name closes the prompt, shows the effect and is shown with an "ID:" prefix.
        Assert.Null(Find("inputNameImage"));
        Assert.True(EffectShown);
        Assert.Equal("ID:Ann", Label("Name"));

        // After a Restart the stored name is used and the prompt is not shown again.
        Restart();
        Assert.Null(Find("inputNameImage"));
        Assert.Equal("ID:Ann", Label("Name"));
    }

    [Fact]
    public void SettingsRowSlidesOpenAndClosedIgnoringClicksMidway()
    {
        Transform row = Find("settingButtons").transform;
        Press("settingButton");
        Frames(20);
        // At 20 frames the scale lies between 0.2 and 0.8, so the row is still sliding. After 40
        // more frames it is fully open.
        Assert.InRange(row.localScale.x, 0.2f, 0.8f);
        Frames(40);
        Assert.Equal(1f, row.localScale.x);
        Press("settingButton");
        Frames(20);
        // This second press comes while the row is still closing and must be ignored. Otherwise
        // the row would reopen instead of ending at scale 0.
        Press("settingButton");
        Frames(60);
        Assert.Equal(0f, row.localScale.x);
    }

    [Fact]
    public void VoiceAndShakeButtonsSwitchTheirSettingsForGood()
    {
        AudioSource cameraSource = Camera.main.GetComponent<AudioSource>();
        // Muting swaps the open button for its close counterpart, so openVoiceButton is no longer
        // found.
        Press("openVoiceButton");
        Assert.True(cameraSource.mute);
        Assert.Null(Find("openVoiceButton"));
        Press("openShakeButton");
        Assert.True(User.IsCloseShake);
        // While sound is muted and shake is off, neither call may write its log line.
        Util.ShakeMobile();
        Util.PlayVoice("get");
        Assert.DoesNotContain("vibrates", log.ToString());
        Assert.DoesNotContain("[sound] get", log.ToString());

        // The mute and shake choices are kept across a Restart, and the close buttons restore
        // both.
        Restart();
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Press("closeVoiceButton");
        Press("closeShakeButton");
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.False(User.IsCloseShake);
        Assert.NotNull(Find("openVoiceButton"));
        Assert.NotNull(Find("openShakeButton"));
    }

    [Fact]
    public void EvaluateOpensTheStorePage()
    {
        Press("evaluateButton");
        // Only the store URL prefix is checked, so this test does not fix the app id.
        Assert.Contains("opens https://play.google.com/store/apps/details?id=", log.ToString());
    }

    [Fact]
    public void SignInOpensOncePerRunAndGrantsTodaysReward()
    {
        // The en-US culture is set before the Restart that stores day one, so the later switch to
        // th-TH changes the culture between runs.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Restart();
        // On a first run the sign panel opens by itself. Day 1 offers 200 coins, day 2 offers
        // diamonds and day 7 offers skin5 with an empty number. Only today's item has a get
        // button.
        Assert.Equal(UIType.UI_SIGN_PANEL, UIManager.Instance.PeekUi().type);
        Assert.Equal("+200", Label("rewardItem1/rewardNum"));
        Assert.NotNull(Find("rewardItem2/diamondIcon"));
        Assert.Equal("skin5", Find("rewardItem7/skinIcon").GetComponent<Image>().sprite.name);
        Assert.Equal("", Label("rewardItem7/rewardNum"));
        Assert.Null(Find("rewardItem2/getButton"));

        // Claiming pays the reward, shows the accepted icon and removes the button.
        Press("rewardItem1/getButton");
        Assert.Equal(200, User.Coin);
        Assert.NotNull(Find("rewardItem1/haveAcceptIcon"));
        Assert.Null(Find("rewardItem1/getButton"));

        // Closing empties the stack and shows the effect. Reopening through signButton hides the
        // effect again.
        Press("closeButton");
        Assert.Null(UIManager.Instance.PeekUi());
        Assert.True(EffectShown);
        Press("signButton");
        Assert.False(EffectShown);
        UIManager.Instance.PopAll();
        UIManager.Instance.CreateUI(UIType.UI_MAIN);
        // One frame passes after CreateUI before the main UI is read as the top of the stack.
        Frames(1);
        Assert.Equal(UIType.UI_MAIN, UIManager.Instance.PeekUi().type);

        // Day one was stored under another region.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        Restart();
        // Day one stays claimed after the culture switch and the Restart.
        Assert.Null(Find("rewardItem1/getButton"));
    }

    [Fact]
    public void MissedDaysStayClaimableAndTheWindowClosesAfterAWeek()
    {
        // The first day is stored two days back, so today is day 3. Days 1 to 3 can be claimed,
        // day 3 pays 5 dollars and day 4 is not offered yet.
        PlayerPrefs.SetString("FIRST_DAY_TIME", DateTime.Now.AddDays(-2).ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.NotNull(Find("rewardItem1/getButton"));
        Press("rewardItem3/getButton");
        Assert.Equal(5, User.Dollar);
        Assert.Null(Find("rewardItem4/getButton"));

        // Six days back makes today day 7. Day 5 unlocks trail 5 and day 7 unlocks skin 5.
        PlayerPrefs.SetString("FIRST_DAY_TIME", DateTime.Now.AddDays(-6).ToString(CultureInfo.InvariantCulture));
        Restart();
        Press("rewardItem5/getButton");
        Press("rewardItem7/getButton");
        Assert.True(((TrailDataObject)ScriptObjectManager.Instance.GetScriptObjectByName("TrailDataObject")).IsTrailUnlocked(5));
        Assert.True(((SkinDataObject)ScriptObjectManager.Instance.GetScriptObjectByName("SkinDataObject")).IsSkinUnlocked(5));

        // Eight days back lies past the seven-day window, so the sign panel no longer opens at
        // start.
        PlayerPrefs.SetString("FIRST_DAY_TIME", DateTime.Now.AddDays(-8).ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.Null(UIManager.Instance.PeekUi());
    }
}

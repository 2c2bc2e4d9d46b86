using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// One tap, then the frame that handles it plus framesAfter more; Tap(105) runs 106 frames.
    /// </summary>
    private static void Tap(int framesAfter)
    {
        EngineHost.Tap();
        Frames(1 + framesAfter);
    }

    private static Transform Level(int number)
    {
        // GameObject.Find sees only active scene objects, so a level that is gone or inactive
        // reads as null.
        GameObject level = GameObject.Find("Level" + number + "(Clone)");
        return level == null ? null : level.transform;
    }

    /// <summary>
    /// Needs the level to exist, or Level returns null and this throws; gives null once the ball is
    /// destroyed.
    /// </summary>
    private static Transform Ball(int level)
    {
        return Level(level).Find("PlayerBall");
    }

    /// <summary>
    /// A tap, then 105 frames, must leave the ball gliding within 5 degrees of JumpBoard's right
    /// axis; the second tap then carries it to the end.
    /// </summary>
    private void WinLevel1()
    {
        Press("playButton");
        Tap(105);
        Vector3 glide = Ball(1).GetComponent<Rigidbody>().velocity.normalized;
        Vector3 along = Level(1).Find("JumpBoard").right;
        Assert.InRange(Vector3.Angle(glide, along), 0f, 5f);
        Tap(119);
    }

    /// <summary>
    /// Without a second tap the ball dies, as TouchingSpinBarryKillsTheBall asserts.
    /// </summary>
    private void LoseLevel1()
    {
        Press("playButton");
        Tap(200);
    }

    [Fact]
    public void PlayBuildsTheCurrentLevelInPlaceOfTheMenu()
    {
        Press("playButton");
        Assert.NotNull(Level(1));
        Assert.Null(GameObject.Find("UI_MAIN(Clone)"));
        Assert.Null(UIManager.Instance.PeekUi());
    }

    [Fact]
    public void TapsDriveTheBallOverEveryKindOfBoard()
    {
        // Set before play, so the play button builds level 2.
        LevelManager.Instance.CurLevel = 2;
        Press("playButton");
        Transform translate = Level(2).Find("TranslateBoard");
        Tap(30);
        Assert.NotEqual(0f, Level(2).Find("StartBoard").eulerAngles.z);
        Assert.NotEqual(0f, Level(2).Find("RollBoard").eulerAngles.z);
        Frames(110);
        // After 31 frames and 110 more, the board has moved to between 5 and 7 with the ball
        // within 1.25 of it; 91 frames later it stops at exactly 8, tilted to between 340 and 359
        // degrees.
        Assert.InRange(translate.position.x, 5f, 7f);
        Assert.InRange(Ball(2).position.x - translate.position.x, -1.25f, 1.25f);
        Frames(91);
        Assert.Equal(8f, translate.position.x);
        Assert.True(translate.GetComponent<TranslateBoard>().HaveFinishTrans);
        Assert.True(translate.eulerAngles.z > 340f && translate.eulerAngles.z < 359f);

        Tap(80);
        RotateBoard rotate = Level(2).Find("RotateBoard").GetComponent<RotateBoard>();
        Assert.True(rotate.IsStart());
        Assert.False(rotate.IsJumpOnThis);
        Frames(59);
        // Jumps are counted from here, so only the tap on RotateBoard adds one; the taps after it
        // add none.
        int jumps = Count("[sound] Jump");
        Tap(20);
        Assert.True(rotate.IsJumpOnThis);
        Assert.Equal(jumps + 1, Count("[sound] Jump"));
        Tap(53);
        Assert.Equal(jumps + 1, Count("[sound] Jump"));
        Tap(23);
        Assert.Equal(jumps + 1, Count("[sound] Jump"));
        Assert.True(Ball(2).position.y < -3f);

        // On RollBoard a tap keeps the ball's x unchanged and sends it upward instead.
        float heldAt = Ball(2).position.x;
        Assert.True(Level(2).Find("RollBoard").GetComponent<RollBoard>().HaveQiuOn);
        Tap(5);
        Assert.Equal(heldAt, Ball(2).position.x);
        Assert.True(Ball(2).GetComponent<Rigidbody>().velocity.y > 0);
        // The run ends with the finish panel, no death and the ball at rest on EndBoard, at most
        // 0.5 above it.
        Frames(360);
        Assert.Equal(UIType.UI_FINISH_LEVEL, UIManager.Instance.PeekUi().type);
        Assert.Equal(0, Count("[sound] dead"));
        Assert.Equal(Vector3.zero, Ball(2).GetComponent<Rigidbody>().velocity);
        Assert.InRange(Ball(2).position.y - Level(2).Find("EndBoard").position.y, 0f, 0.5f);
    }

    [Fact]
    public void TouchingSpinBarryKillsTheBall()
    {
        LoseLevel1();
        Assert.Equal(1, Count("[device] vibrates"));
        Assert.Equal(1, Count("[sound] dead"));
        Assert.Null(Ball(1));
        Assert.NotNull(Level(1).Find("Death_effect(Clone)"));
        Assert.Equal(UIType.UI_GAME_OVER, UIManager.Instance.PeekUi().type);
        Assert.Equal(1, LevelManager.Instance.CurLevel);

        // Retry builds the level in CurLevel, so this makes it level 2.
        LevelManager.Instance.CurLevel = 2;
        Press("retryButton");
        Tap(231);
        Tap(180);
        Tap(900);
        Assert.Equal(2, Count("[sound] dead"));
        Assert.Null(Ball(2));
        Assert.Equal(UIType.UI_GAME_OVER, UIManager.Instance.PeekUi().type);
    }

    [Fact]
    public void ReachingTheEndPassesTheLevelAndPaysFiftyCoins()
    {
        WinLevel1();
        Assert.Equal(UIType.UI_FINISH_LEVEL, UIManager.Instance.PeekUi().type);
        Assert.Equal(1, Count("[sound] handClap"));
        Assert.Equal(50, User.Coin);
        Assert.Equal(2, LevelManager.Instance.CurLevel);
        // CreateLevel with CurLevel 3 is expected to build level 1 and set CurLevel back to 1.
        LevelManager.Instance.CurLevel = 3;
        LevelManager.Instance.CreateLevel();
        Assert.NotNull(Level(1));
        Assert.Equal(1, LevelManager.Instance.CurLevel);
    }

    [Fact]
    public void WinPanelDoublesTheRewardAndLeadsOn()
    {
        WinLevel1();
        Press("doubleRewardButton");
        WatchVideo();
        Assert.Equal(100, User.Coin);
        Assert.Null(Find("doubleRewardButton"));
        Frames(60);
        // The label shows the doubled reward only after these 60 frames.
        Assert.Equal("+ 100", Label("getCoinNum"));
        Press("nextButton");
        Assert.NotNull(Level(2));
        Assert.Null(UIManager.Instance.PeekUi());

        LevelManager.Instance.CurLevel = 1;
        GrazeTheEndOfLevel1();
        Press("homeButton");
        Assert.Equal(UIType.UI_MAIN, UIManager.Instance.PeekUi().type);
    }

    /// <summary>
    /// Builds level 1 without the menu and taps 10 frames earlier than WinLevel1; the run logs one
    /// dead sound yet still ends on the finish panel.
    /// </summary>
    private void GrazeTheEndOfLevel1()
    {
        LevelManager.Instance.CreateLevel();
        Frames(1);
        Tap(95);
        Tap(119);
        Assert.Equal(2, Count("[sound] handClap"));
        Assert.Equal(1, Count("[sound] dead"));
        Assert.Equal(UIType.UI_FINISH_LEVEL, UIManager.Instance.PeekUi().type);
    }

    [Fact]
    public void GameOverPanelRetriesGoesHomeOrPassesByVideo()
    {
        LoseLevel1();
        Transform lost = Level(1);
        Press("retryButton");
        Assert.NotSame(lost, Level(1));
        Assert.Null(UIManager.Instance.PeekUi());
        Frames(60);
        // A rebuilt level's ball starts at x 0.
        Assert.Equal(0f, Ball(1).position.x);

        Tap(200);
        Press("homeButton");
        Assert.Equal(UIType.UI_MAIN, UIManager.Instance.PeekUi().type);

        LoseLevel1();
        Press("vedioButton");
        WatchVideo();
        Assert.NotNull(Level(2));
        Assert.Equal(2, LevelManager.Instance.CurLevel);
    }

    [Fact]
    public void EverySecondEndShowsAnInterstitialAcrossRuns()
    {
        // The banner loads once, on the second frame of the start.
        Assert.Equal(1, Count("banner at Bottom YOUR_BANNER_AD_UNIT_ID loaded"));
        LoseLevel1();
        Assert.Equal(0, Count("TK_PLAY_INSERT_AD label=EndGame"));
        // Restart keeps PlayerPrefs, so the count of ends carries over; it passes false, so the
        // sign-in panel opens and is closed here after one frame.
        Restart();
        Frames(1);
        Press("closeButton");
        WinLevel1();
        Assert.Equal(1, Count("TK_PLAY_INSERT_AD label=EndGame"));
        Assert.Equal(0, AdsManager.Instance.TimesAfterLastInsert);
    }
}

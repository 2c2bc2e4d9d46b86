using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new player would: no PlayerPrefs, the first scene loaded and two frames
/// run (the ads load on the second), the sign-in panel taken as already shown this run. What the
/// stand-ins log is kept.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter standardError = Console.Error;
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetError(log);
        UIManager.Instance.PopAll();
        EngineHost.Reset();
        Start(true);
    }

    public void Dispose()
    {
        Console.SetError(standardError);
        CultureInfo.CurrentCulture = culture;
        Assert.Empty(EngineHost.Errors);
    }

    private void Start(bool haveOpenSign)
    {
        UIManager.Instance.HaveOpenSign = haveOpenSign;
        FirstScene.Load();
        Frames(2);
    }

    /// <summary>
    /// Ends the run, keeping PlayerPrefs as the player's file does, and starts a new one.
    /// </summary>
    protected void Restart()
    {
        Assert.Empty(EngineHost.Errors);
        string file = Path.GetTempFileName();
        EngineHost.SavePrefs(file);
        UIManager.Instance.PopAll();
        EngineHost.Reset();
        EngineHost.LoadPrefs(file);
        File.Delete(file);
        Start(false);
    }

    protected static void Frames(int count)
    {
        EngineHost.RunFrames(count);
    }

    protected static GameObject Find(string name)
    {
        return EngineHost.FindUi(name);
    }

    /// <summary>
    /// A pointer event on the newest active UI object of that name, then one frame.
    /// </summary>
    protected static void Press(string name, string kind = "click")
    {
        GameObject target = Find(name);
        Assert.True(target != null, "no active " + name);
        EngineHost.Pointer(target, kind);
        Frames(1);
    }

    protected static string Label(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static T Top<T>()
    {
        return UIManager.Instance.PeekUi().obj.GetComponent<T>();
    }

    protected static bool EffectShown
    {
        get { return Find("logo/Particle System") != null; }
    }

    /// <summary>
    /// How many times the log holds a text.
    /// </summary>
    protected int Count(string text)
    {
        return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
    }

    protected static UserDataManager User
    {
        get { return UserDataManager.Instance; }
    }

    /// <summary>
    /// Plays the rewarded video that a click asked for, to its end.
    /// </summary>
    protected static void WatchVideo()
    {
        Frames(4);
    }
}

// The player: a console host doing Unity's part for the game (not Unity's code). It loads the
// first scene, runs frames at 60 a second and takes typed commands in place of touches, one a
// line on standard input: show, click NAME, down NAME, up NAME, type NAME TEXT, tap, wait SECONDS.
// Each command runs one frame after it. PlayerPrefs live in PlayerPrefs.txt in the working folder.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity would load from the first scene file.
/// </summary>
public static class FirstScene
{
    public static void Load()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<AudioSource>();
        GameObject canvas = new GameObject("Canvas");
        GameObject.Instantiate(Util.GetObjectByPath("Prefabs/UI/UI_MAIN"), canvas.transform);
        new GameObject("AdsManager").AddComponent<AdsManager>();
    }
}

public static class Program
{
    private const string PrefsFile = "PlayerPrefs.txt";

    public static void Main()
    {
        EngineHost.LoadPrefs(PrefsFile);
        FirstScene.Load();
        EngineHost.RunFrames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Run(line);
            EngineHost.RunFrames(1);
        }
        EngineHost.SavePrefs(PrefsFile);
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                foreach (GameObject root in EngineHost.Roots)
                {
                    if (root.name == "Canvas" || root.GetComponent<LevelControl>() != null)
                    {
                        Show(root.transform, 0, root.name != "Canvas");
                    }
                }
                break;
            case "click":
            case "down":
            case "up":
                GameObject target = EngineHost.FindUi(rest);
                if (target == null)
                {
                    Console.WriteLine("no active UI object " + rest);
                    return;
                }
                EngineHost.Pointer(target, words[0]);
                break;
            case "type":
                string[] nameAndText = rest.Split(' ', 2);
                GameObject field = EngineHost.FindUi(nameAndText[0]);
                if (field == null || field.GetComponent<InputField>() == null)
                {
                    Console.WriteLine("no active InputField " + nameAndText[0]);
                    return;
                }
                field.GetComponent<InputField>().text = nameAndText.Length > 1 ? nameAndText[1] : "";
                break;
            case "tap":
                EngineHost.Tap();
                break;
            case "wait":
                EngineHost.RunFrames((int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) * 60) - 1);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// An active object and its active children, indented, with each label's text, each
    /// image's sprite, and in a level each object's position and turn.
    /// </summary>
    private static void Show(Transform t, int depth, bool inLevel)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        InputField input = t.GetComponent<InputField>();
        Image image = t.GetComponent<Image>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        if (input != null)
        {
            line += " [input \"" + input.text + "\"]";
        }
        if (image != null && image.sprite != null)
        {
            line += " <" + image.sprite.name + ">";
        }
        if (inLevel)
        {
            line += " at " + t.position + string.Format(CultureInfo.InvariantCulture, " turned {0:F0}", t.eulerAngles.z);
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1, inLevel);
        }
    }
}

using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that opens panels under the scene's Canvas and keeps them on a stack,
/// the newest on top.
/// </summary>
public class UIManager
{
    private static UIManager instance;

    private List<UIClass> uiStack = new List<UIClass>();

    /// <summary>
    /// Held in memory only, so the sign-in panel opens by itself once per run.
    /// </summary>
    public bool HaveOpenSign;

    private const string FIRST_DAY_TIME = "FIRST_DAY_TIME";

    private UIManager() { }

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    public void CreateUI(UIType type)
    {
        GameObject prefab = Util.GetObjectByPath("Prefabs/UI/" + type);
        UIClass uiClass = new UIClass();
        uiClass.type = type;
        uiClass.obj = GameObject.Instantiate(prefab, GameObject.Find("Canvas").transform);
        uiStack.Add(uiClass);
    }

    /// <summary>
    /// The top panel, or null when none is open.
    /// </summary>
    public UIClass PeekUi()
    {
        return uiStack.Count > 0 ? uiStack[uiStack.Count - 1] : null;
    }

    public void PopUi()
    {
        UIClass uiClass = PeekUi();
        if (uiClass != null)
        {
            GameObject.Destroy(uiClass.obj);
            uiStack.Remove(uiClass);
        }
    }

    public void PopAll()
    {
        while (uiStack.Count > 0)
        {
            PopUi();
        }
    }

    /// <summary>
    /// The first call stamps now as the first login; every later call returns that moment. The
    /// key is the one SignUiItem.GetFirstDay reads, so both count from the same day.
    /// </summary>
    public DateTime GetFirstLoginDayTime()
    {
        string firstDay = PlayerPrefs.GetString(FIRST_DAY_TIME, string.Empty);
        if (firstDay == string.Empty)
        {
            firstDay = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(FIRST_DAY_TIME, firstDay);
        }
        return Convert.ToDateTime(firstDay, CultureInfo.InvariantCulture);
    }
}

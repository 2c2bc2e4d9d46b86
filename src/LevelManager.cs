using UnityEngine;

/// <summary>
/// Lazily created singleton that builds the current level, Prefabs/Levels/Level&lt;n&gt;. The level
/// number is kept in PlayerPrefs and starts again at 1 after the last level.
/// </summary>
public class LevelManager
{
    private static LevelManager instance;

    private const string CUR_LEVEL = "CUR_LEVEL";

    private GameObject curLevel;

    /// <summary>Whether the level in play has been passed; a passed level can't be failed.</summary>
    private bool havePassed;

    private LevelManager() { }

    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }

    public int CurLevel
    {
        get { return PlayerPrefs.GetInt(CUR_LEVEL, 1); }
        set { PlayerPrefs.SetInt(CUR_LEVEL, value); }
    }

    /// <summary>
    /// Destroys the level in play, if any, and builds the current one.
    /// </summary>
    public void CreateLevel()
    {
        if (curLevel != null)
        {
            GameObject.Destroy(curLevel);
        }
        GameObject levelPrefab = Util.GetObjectByPath("Prefabs/Levels/Level" + CurLevel);
        if (levelPrefab == null)
        {
            CurLevel = 1;
            levelPrefab = Util.GetObjectByPath("Prefabs/Levels/Level1");
        }
        curLevel = GameObject.Instantiate(levelPrefab);
        havePassed = false;
    }

    /// <summary>
    /// The next CreateLevel builds the next level, and the level in play can no longer be failed.
    /// </summary>
    public void PassThisLevel()
    {
        CurLevel++;
        havePassed = true;
    }

    /// <summary>
    /// Opens the game-over panel, unless the level in play has been passed.
    /// </summary>
    public void FailedThisLevel()
    {
        if (!havePassed)
        {
            UIManager.Instance.CreateUI(UIType.UI_GAME_OVER);
        }
    }
}

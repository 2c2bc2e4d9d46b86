using UnityEngine;

/// <summary>
/// Lazily created singleton over the player's data in PlayerPrefs. A new player has no name and
/// no money.
/// </summary>
public class UserDataManager
{
    private static UserDataManager instance;

    private const string USER_NAME = "USER_NAME";
    private const string COIN = "COIN";
    private const string DOLLAR = "DOLLAR";
    private const string DIAMOND = "DIAMOND";
    private const string IS_CLOSE_VOICE = "IS_CLOSE_VOICE";
    private const string IS_CLOSE_SHAKE = "IS_CLOSE_SHAKE";

    private UserDataManager() { }

    public static UserDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserDataManager();
            }
            return instance;
        }
    }

    public string UserName
    {
        get { return PlayerPrefs.GetString(USER_NAME, string.Empty); }
        set { PlayerPrefs.SetString(USER_NAME, value); }
    }

    public int Coin
    {
        get { return PlayerPrefs.GetInt(COIN, 0); }
    }

    public int Dollar
    {
        get { return PlayerPrefs.GetInt(DOLLAR, 0); }
    }

    public int Diamond
    {
        get { return PlayerPrefs.GetInt(DIAMOND, 0); }
    }

    /// <summary>
    /// Applied at once to every registered audio source.
    /// </summary>
    public bool IsCloseVoice
    {
        get { return PlayerPrefs.GetInt(IS_CLOSE_VOICE, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(IS_CLOSE_VOICE, value ? 1 : 0);
            AudioManager.Instance.RefreshAudioSources();
        }
    }

    public bool IsCloseShake
    {
        get { return PlayerPrefs.GetInt(IS_CLOSE_SHAKE, 0) == 1; }
        set { PlayerPrefs.SetInt(IS_CLOSE_SHAKE, value ? 1 : 0); }
    }

    /// <summary>
    /// Adds a signed amount: negative to spend.
    /// </summary>
    public void ChangeCoin(int num)
    {
        PlayerPrefs.SetInt(COIN, Coin + num);
    }

    public void ChangeDollar(int num)
    {
        PlayerPrefs.SetInt(DOLLAR, Dollar + num);
    }

    public void ChangeDiamond(int num)
    {
        PlayerPrefs.SetInt(DIAMOND, Diamond + num);
    }
}

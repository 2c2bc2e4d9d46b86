/*
 * Wires the game-over screen's buttons on wake and asks AdsManager for an interstitial once it
 * starts. Home closes every panel and opens the main menu; retry rebuilds the current level,
 * destroying the old one, and closes every panel.
 */
using UnityEngine;

/// <summary>
/// Game-over screen: home, retry, or a rewarded video that passes the level.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    private GameObject homeButton;
    private GameObject retryButton;
    private GameObject vedioButton;

    void Awake()
    {
        InitComponent();
    }

    void Start()
    {
        AdsManager.Instance.CheckShowInsertOverGame();
    }

    void InitComponent()
    {
        homeButton = transform.Find("homeButton").gameObject;
        UIEventListener.Get(homeButton).onClick = OnClickHomeButton;
        retryButton = transform.Find("Contains/retryButton").gameObject;
        UIEventListener.Get(retryButton).onClick = OnClickRetryButton;
        vedioButton = transform.Find("Contains/vedioButton").gameObject;
        UIEventListener.Get(vedioButton).onClick = OnClickVedioButton;
    }

    #region UI事件回调
    void OnClickHomeButton(GameObject obj)
    {
        UIManager.Instance.PopAll();
        UIManager.Instance.CreateUI(UIType.UI_MAIN);
    }

    void OnClickRetryButton(GameObject obj)
    {
        // A failed level leaves CurLevel as it was, so this builds the same level again.
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
    }

    void OnClickVedioButton(GameObject obj)
    {
        AdsManager.Instance.ShowVedioAd();
    }

    /// <summary>
    /// The video passes the level and starts the next.
    /// </summary>
    public void ShowVedioComplete()
    {
        // Passing first raises CurLevel, so the retry path then builds the next level rather than
        // this one again.
        LevelManager.Instance.PassThisLevel();
        OnClickRetryButton(vedioButton);
    }
    #endregion
}

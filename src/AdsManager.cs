/*
 * Wraps the Google Mobile Ads SDK for one scene object. Start initializes the SDK, then loads a
 * rewarded ad, an interstitial and a bottom banner, each through its own Init method. The
 * interstitial and rewarded ads are rebuilt and reloaded from their close handlers, so a fresh ad
 * starts loading after each showing. Game-over code calls CheckShowInsertOverGame, which uses a
 * persisted counter to offer an interstitial at most every playInsertAdOffTime games. When the SDK
 * reports an earned reward, ShowVedioAdComplete passes it to whichever panel is on top of the
 * UIManager stack.
 */
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

using System;


public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken AdsManager.
    /// </summary>
    public static AdsManager Instance;

    private string appId;

    /// <summary>
    /// 激励视频
    /// </summary>
    private RewardedAd rewardedAd;

    /// <summary>
    /// 插屏
    /// </summary>
    private InterstitialAd interstitial;

    /// <summary>
    /// 横幅
    /// </summary>
    private BannerView bannerView;

    /// <summary>
    /// PlayerPrefs key for the games-since-last-interstitial counter, so the count survives app
    /// restarts.
    /// </summary>
    private const string TIMES_AFTER_INSERT_AD = "TIMES_AFTER_INSERT_AD";

    /// <summary>
    /// Number of finished games needed before an interstitial is tried; with 2, at most every
    /// second game over shows one.
    /// </summary>
    public int playInsertAdOffTime = 2;

    /// <summary>
    /// Reads and writes go straight to PlayerPrefs, so TimesAfterLastInsert++ is a read followed by
    /// a write, and a missing key reads as 0.
    /// </summary>
    public int TimesAfterLastInsert
    {
        get
        {
            return PlayerPrefs.GetInt(TIMES_AFTER_INSERT_AD,0);
        }
        set
        {
            PlayerPrefs.SetInt(TIMES_AFTER_INSERT_AD, value);
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        appId = "YOUR_ADMOB_APP_ID";
        // The SDK is initialized before any of the ad objects below are created and loaded.
        MobileAds.Initialize(appId);

        InitVedioAd();

        InitInsertAd();

        InitBannerAd();
    }

    #region 横幅方法
    /// <summary>
    /// Destroys any earlier banner before creating a new one, so repeated calls leave a single
    /// banner; the new banner starts loading at once.
    /// </summary>
    public void InitBannerAd()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleOnBannerAdLoaded;
        bannerView.OnAdFailedToLoad += HandleOnBannerAdFailedToLoad;
        bannerView.OnAdOpening += HandleOnBannerAdOpened;
        bannerView.OnAdClosed += HandleOnBannerAdClosed;
        bannerView.OnAdLeavingApplication += HandleOnBannerAdLeavingApplication;
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HandleOnBannerAdLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Banner load failures are only reported as an event; nothing here retries the load.
    /// </summary>
    public void HandleOnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        TalkingDataTools.Instance.TkEvent("TK_FAILE_LOAD_BANNER_AD", args.Message);
    }
    public void HandleOnBannerAdOpened(object sender, EventArgs args)
    {

    }

    public void HandleOnBannerAdClosed(object sender, EventArgs args)
    {

    }

    public void HandleOnBannerAdLeavingApplication(object sender, EventArgs args)
    {

    }
    #endregion

    #region 插屏广告方法

    /// <summary>
    /// Runs at start and again after each close (see HandleOnAdClosed), destroying the previous
    /// interstitial first.
    /// </summary>
    private void InitInsertAd()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(adUnitId);
        this.interstitial.OnAdLoaded += HandleOnAdLoaded;
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        this.interstitial.OnAdOpening += HandleOnAdOpened;
        this.interstitial.OnAdClosed += HandleOnAdClosed;
        this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    
    /// <summary>
    /// Returns false when the interstitial has not finished loading, so callers can tell whether
    /// anything was shown.
    /// </summary>
    public bool ShowInsertAd()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测是否弹出插屏广告 游戏结束
    /// </summary>
    public void CheckShowInsertOverGame()
    {
        // With playInsertAdOffTime 2, one game over moves the counter from 0 to 1 and nothing is
        // shown; the next moves it to 2 and an ad is tried. The counter resets to 0 only if
        // ShowInsertAd succeeds. If no ad is loaded the counter keeps rising, so every later game
        // over retries until one shows.
        TimesAfterLastInsert++;
        if (TimesAfterLastInsert >= playInsertAdOffTime)
        {
            if (ShowInsertAd())
            {
                TalkingDataTools.Instance.TkEvent("TK_PLAY_INSERT_AD","EndGame");
                TimesAfterLastInsert = 0;
            }
        }
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {

    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        TalkingDataTools.Instance.TkEvent("TK_FAILE_LOAD_INNER_AD", args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// Loads a replacement interstitial once the shown one closes, so one is ready for the next
    /// check.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        InitInsertAd();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {

    }
    #endregion

    #region 激励视频方法

    /// <summary>
    /// Builds a new RewardedAd on every call, both at start and after each close, and starts
    /// loading it.
    /// </summary>
    private void InitVedioAd()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        this.rewardedAd = new RewardedAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
        // Called when an ad request failed to load.
        this.rewardedAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
        // Called when an ad is shown.
        this.rewardedAd.OnAdOpening += HandleRewardedAdOpening;
        // Called when an ad request failed to show.
        this.rewardedAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;
        // Called when the user should be rewarded for interacting with the ad.
        this.rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        // Called when the ad is closed.
        this.rewardedAd.OnAdClosed += HandleRewardedAdClosed;

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardedAd.LoadAd(request);
    }

    public void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
    {
        TalkingDataTools.Instance.TkEvent("TK_FAILE_LOAD_VEDIO_AD", args.Message);
    }

    public void HandleRewardedAdOpening(object sender, EventArgs args)
    {
    }

    public void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
    {
    }

    /// <summary>
    /// A closed rewarded ad is replaced by a freshly loading one, whether or not a reward was
    /// earned.
    /// </summary>
    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        InitVedioAd();
    }

    /// <summary>
    /// The reward amount and type in args are not used; only the fact that a reward was earned is
    /// passed on.
    /// </summary>
    public void HandleUserEarnedReward(object sender, Reward args)
    {
        ShowVedioAdComplete();
    }

    /// <summary>
    /// Returns false without showing when no rewarded ad is loaded; the reward itself arrives later
    /// through HandleUserEarnedReward, not through this return value.
    /// </summary>
    public bool ShowVedioAd()
    {
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 视屏广告完成
    /// </summary>
    public void ShowVedioAdComplete()
    {
        // The reward goes to whichever panel is on top of the UI stack when the SDK raises the
        // reward event.
        UIClass uiClass = UIManager.Instance.PeekUi();
        // Stays true only for the five panel types handled below; an unlisted type or an empty
        // stack gives no reward and logs no event.
        bool isListed = true;
        if (uiClass != null)
        {
            switch (uiClass.type)
            {
                case UIType.UI_ROTARY:
                    RotaryPanel rp = uiClass.obj.GetComponent<RotaryPanel>();
                    rp.FinishShowVedioAd();
                    break;
                case UIType.UI_SHOP:
                    ShopPanel sp = uiClass.obj.GetComponent<ShopPanel>();
                    sp.ShowVedioAdComplete();
                    break;
                case UIType.UI_GIFT_PACKAGE:
                    GiftPackagePanel gp = uiClass.obj.GetComponent<GiftPackagePanel>();
                    gp.ShowVedioAdComplete();
                    break;
                case UIType.UI_GAME_OVER:
                    GameOverPanel gop = uiClass.obj.GetComponent<GameOverPanel>();
                    gop.ShowVedioComplete();
                    break;
                case UIType.UI_FINISH_LEVEL:
                    WinPanel wp = uiClass.obj.GetComponent<WinPanel>();
                    wp.ShowVedioComplete();
                    break;
                default:
                    isListed = false;
                    break;
            }
            if (isListed)
            {
                TalkingDataTools.Instance.TkEvent("TK_PLAY_VEDIO_AD", uiClass.type.ToString());
            }
        }
    }

    #endregion

}

using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Gift panel: a rewarded video grants coins, then the gift cools down until NextAdTime.
/// </summary>
public class GiftPackagePanel : MonoBehaviour
{
    private const string NEXT_AD_GIFT_TIME = "NEXT_AD_GIFT_TIME";

    public int rewardCoinNum = 500;
    /// <summary>
    /// Seconds between two gifts.
    /// </summary>
    public float adColdTime = 1800f;

    private GameObject vedioButton;
    private GameObject closeButton;

    /// <summary>
    /// Kept in PlayerPrefs in the invariant culture's format, so a change of language or region
    /// reads it back the same; an unset key reads as DateTime.MinValue, which means no cooldown.
    /// </summary>
    public static DateTime NextAdTime
    {
        get
        {
            string timeStr = PlayerPrefs.GetString(NEXT_AD_GIFT_TIME, string.Empty);
            return timeStr == string.Empty ? DateTime.MinValue : Convert.ToDateTime(timeStr, CultureInfo.InvariantCulture);
        }
        set
        {
            PlayerPrefs.SetString(NEXT_AD_GIFT_TIME, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    private void Awake()
    {
        vedioButton = transform.Find("vedioButton").gameObject;
        UIEventListener.Get(vedioButton).onClick = OnClickVedioButton;
        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
    }

    /// <summary>
    /// Asks for no video while the gift cools down.
    /// </summary>
    public void OnClickVedioButton(GameObject obj)
    {
        if ((NextAdTime - DateTime.Now).TotalSeconds > 0)
        {
            return;
        }
        AdsManager.Instance.ShowVedioAd();
    }

    public void ShowVedioAdComplete()
    {
        UserDataManager.Instance.ChangeCoin(rewardCoinNum);
        NextAdTime = DateTime.Now.AddSeconds(adColdTime);
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME, null);
    }

    public void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT, null);
    }
}

/*
 * Shows one daily sign-in reward and lets the player claim it. RefreshUi takes a reward row and
 * looks up its item in the shared AllTypeObject data. It then picks the icon and sprite for the
 * item type and shows the claim button only when IsCanAccept allows it. The claim flags and the
 * first sign-in date are kept in PlayerPrefs, so they last between sessions and every item reads
 * the same start date. OnClickGetButton grants the reward by type and marks it claimed.
 * InitComponent runs in Awake and sets up the child objects and data lookups that RefreshUi needs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class SignUiItem : MonoBehaviour
{
    AllTypeObject allObjectData;
    TrailDataObject trailObjectData;
    SkinDataObject skinObjectData;

    SignRewardData curSgnRewardData;
    ObjectDatas curRewardObject;

    //ui
    private Image trailIcon;
    private Image coinIcon;
    private Image diamondIcon;
    private Image dollarIcon;
    private Image skinIcon;
    private Text rewardNum;
    private GameObject GetButton;
    private GameObject haveAcceptIcon;

    private const string IS_HAVE_ACCEPT = "IS_HAVE_ACCEPT";
    private const string FIRST_DAY_TIME = "FIRST_DAY_TIME";
    /// <summary>
    /// The claim flag is stored per reward under the prefix plus the reward id, e.g. id 3 uses
    /// "IS_HAVE_ACCEPT3". It reads curSgnRewardData, so RefreshUi must have run first.
    /// </summary>
    public bool IsHaveAccept
    {
        get
        {
            return PlayerPrefs.GetInt(IS_HAVE_ACCEPT + curSgnRewardData.id, 0) == 1;
        }
        set
        {
            int v = value == false ? 0 : 1;
            PlayerPrefs.SetInt(IS_HAVE_ACCEPT + curSgnRewardData.id, v);
        }
    }

    /// <summary>
    /// The first call ever stores the current time as the sign-in start and returns it; later calls
    /// parse that string back. Both sides use the invariant culture, so the stored text parses the
    /// same way whatever the device locale.
    /// </summary>
    public DateTime GetFirstDay()
    {
        string data = PlayerPrefs.GetString(FIRST_DAY_TIME, string.Empty);
        if (data != string.Empty)
        {
            return Convert.ToDateTime(data, CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(FIRST_DAY_TIME, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        return DateTime.Now;
    }

    private void Awake()
    {
        InitComponent();
    }
    private void InitComponent()
    {
        allObjectData = ScriptObjectManager.Instance.GetScriptObjectByName("AllTypeObject") as AllTypeObject;

        trailIcon = transform.Find("trailIcon").GetComponent<Image>();
        coinIcon = transform.Find("coinIcon").GetComponent<Image>();
        diamondIcon = transform.Find("diamondIcon").GetComponent<Image>();
        dollarIcon = transform.Find("cashIcon").GetComponent<Image>();
        skinIcon = transform.Find("skinIcon").GetComponent<Image>();
        rewardNum = transform.Find("rewardNum").GetComponent<Text>();
        GetButton = transform.Find("getButton").gameObject;
        UIEventListener.Get(GetButton).onClick = OnClickGetButton;
        haveAcceptIcon = transform.Find("haveAcceptIcon").gameObject;

        trailObjectData = ScriptObjectManager.Instance.GetScriptObjectByName("TrailDataObject") as TrailDataObject;
        skinObjectData = ScriptObjectManager.Instance.GetScriptObjectByName("SkinDataObject") as SkinDataObject;
    }

    public void RefreshUi(SignRewardData signRewardData)
    {
        curSgnRewardData = signRewardData;
        curRewardObject = allObjectData.GetObjectDataById(curSgnRewardData.rewardId);

        // Item types map to icons as 1 coin, 2 diamond, 3 cash, 4 trail and 5 skin; only the
        // matching icon is active.
        trailIcon.gameObject.SetActive(curRewardObject.itemType == 4);
        coinIcon.gameObject.SetActive(curRewardObject.itemType == 1);
        diamondIcon.gameObject.SetActive(curRewardObject.itemType == 2);
        dollarIcon.gameObject.SetActive(curRewardObject.itemType == 3);
        skinIcon.gameObject.SetActive(curRewardObject.itemType == 5);

        haveAcceptIcon.SetActive(IsHaveAccept);
        // A quantity is shown only when it is above one, e.g. 5 gives "+5" and 1 gives an empty
        // label.
        rewardNum.text = curSgnRewardData.rewardNum > 1 ? "+" + curSgnRewardData.rewardNum.ToString() : string.Empty;
        GetButton.SetActive(IsCanAccept());
        // Only trail and skin rewards load a sprite from their own data; the other icons keep the
        // sprite they already have.
        switch (curRewardObject.itemType)
        {
            case 4:
                TrailData trailData = trailObjectData.GetTrailDataById(curRewardObject.itemId);
                trailIcon.sprite = AtlasManager.Instance.GetSpriteByName(trailData.atlasName, trailData.spriteName);
                break;
            case 5:
                SkinData skinData = skinObjectData.GetSkinDataById(curRewardObject.itemId);
                skinIcon.sprite = AtlasManager.Instance.GetSpriteByName(skinData.atlasName, skinData.spriteName);
                break;
            default:
                break;
        }
    }

    private bool IsCanAccept()
    {
        bool result = false;
        DateTime fDay = GetFirstDay();
        DateTime now = DateTime.Now;
        // Reward id N is due on day N, counting the first sign-in as day 1, e.g. id 3 falls two
        // days after the stored first day and keeps its time of day.
        DateTime thisDay = fDay.AddDays(curSgnRewardData.id - 1);

        // A reward can be claimed on its own calendar day, as TimeTools.IsSameDay decides, or at
        // any later time, and only if it is not yet claimed. A day still in the future gives
        // false.
        bool isSameDay = TimeTools.IsSameDay(now, thisDay);
        if (!isSameDay)
        {
            result = (now - thisDay).TotalSeconds > 0;
        }
        else
        {
            result = true;
        }
        return IsHaveAccept == false && result;
    }

    #region ui 回调
    public void OnClickGetButton(GameObject obj)
    {
        // The check runs again at click time because the date or the claim flag may have changed
        // since the button was shown.
        if (IsCanAccept())
        {
            switch (curRewardObject.itemType)
            {
                case 1:
                    UserDataManager.Instance.ChangeCoin(curSgnRewardData.rewardNum);
                    break;
                case 2:
                    UserDataManager.Instance.ChangeDiamond(curSgnRewardData.rewardNum);
                    break;
                case 3:
                    UserDataManager.Instance.ChangeDollar(curSgnRewardData.rewardNum);
                    // Cash rewards are also reported to TalkingDataTools with their amount.
                    TalkingDataTools.Instance.TkGetVirtualMonney(curSgnRewardData.rewardNum,"签到奖励");
                    break;
                case 5:
                    skinObjectData.SetSkinUnlockSta(curRewardObject.itemId, true);
                    break;
                case 4:
                    trailObjectData.SetTrailUnlockSta(curRewardObject.itemId, true);
                    break;
                default:
                    break;
            }
            // The flag is saved once the reward is granted, and the item switches to its claimed
            // look without a full RefreshUi.
            IsHaveAccept = true;
            GetButton.SetActive(false);
            haveAcceptIcon.SetActive(true);
            Util.PlayVoice("get");
        }
    }
    #endregion
}

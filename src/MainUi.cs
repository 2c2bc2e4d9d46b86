/*
 * Drives the main menu screen. Awake looks up each child by hierarchy path and wires click
 * handlers through UIEventListener. Start then decides whether to show the name-entry box,
 * registers the camera's AudioSource, starts the gift countdown and may open the sign panel. Most
 * buttons hide the logo particle effect and open another panel through UIManager; those panels
 * fire EV_SHOW_MAIN_EFFECT when they close, and ShowEffect answers by showing the effect again.
 * Update runs two independent jobs each frame, the settings-row scale animation and the gift
 * countdown label, and the two EventDispatcher listeners added in InitComponent are removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainUi : MonoBehaviour
{
    private Transform buttonsRoot;
    /// <summary>
    /// Scale units per second for the settings row animation; at 1.0 a close from 1 runs until
    /// scale reaches 0.1 and then snaps, so it takes about 0.9 seconds.
    /// </summary>
    public float scallingSpeed = 1.0f;
    /// <summary>
    /// Scale the settings row is heading for, set only to 0 (closed) or 1 (open); Update treats 0
    /// as shrink and any other value as grow.
    /// </summary>
    private float targetScaleX;
    /// <summary>
    /// True while the settings row animates; set by OnClickSettingButton and cleared by Update once
    /// the scale snaps to its target.
    /// </summary>
    private bool isStartScalling;
    private GameObject shareButton;
    private GameObject settingButton;
    private GameObject settingButtonsRoot;
    private GameObject openVoiceStaButton;
    private GameObject closeVoiceStaButton;
    private GameObject openShakeStaButton;
    private GameObject closeShakeStaButton;
    private GameObject signButton;
    private GameObject playButton;
    private GameObject atmButton;
    private GameObject rankButton;
    private GameObject cashCardButton;
    private GameObject evaluateButton;
    private GameObject shopButton;
    private GameObject rotaryButton;
    private GameObject giftPackageButton;
    private Text giftTimeText;
    /// <summary>
    /// True while GiftPackagePanel.NextAdTime is still in the future; recomputed by
    /// RefreshAdGiftTime, which also shows or hides the countdown text to match.
    /// </summary>
    private bool isTimingAdGift;

    private GameObject inputNameImage;
    private InputField inputName;
    private GameObject okButton;

    /// <summary>
    /// Logo particle effect; hidden when a sub-panel opens or the name box is up, shown again by
    /// ShowEffect or by a confirmed name.
    /// </summary>
    private GameObject effect;

    private Text nameText;

    private void Awake()
    {
        InitComponent();
    }

    private void Start()
    {
        // Runs after InitComponent from Awake, so effect and inputNameImage are already found
        // here.
        RefreshInputNameShow();
        AudioManager.Instance.AddSource(Camera.main.GetComponent<AudioSource>());
        AudioManager.Instance.RefreshAudioSources();
        // The argument is not read; it only fills the object parameter that RefreshAdGiftTime has
        // because it is also registered as an event listener.
        RefreshAdGiftTime(gameObject);
        RefreshName();
        CheckOpenSignPanel();
    }

    private void Update()
    {
        if (isStartScalling)
        {
            // Only the x scale animates, so the row squeezes horizontally while y and z stay at 1.
            float scale = settingButtonsRoot.transform.localScale.x;
            if (targetScaleX == 0)
            {
                scale -= Time.deltaTime * scallingSpeed;
            }
            else
            {
                scale += Time.deltaTime * scallingSpeed;
            }
            // Within 0.1 of the target the scale snaps to exactly 0 or 1, which is what
            // OnClickSettingButton later tests. Example at speed 1 and 60 fps closing from 1:
            // scale drops about 0.0167 per frame and snaps to 0 once it is 0.1 or lower.
            if (Mathf.Abs(scale - targetScaleX) <= 0.1f)
            {
                scale = targetScaleX;
                isStartScalling = false;
            }
            settingButtonsRoot.transform.localScale = new Vector3(scale, 1.0f, 1.0f);
        }
        if(isTimingAdGift)
        {
            // Re-checks the deadline first; once NextAdTime has passed this clears isTimingAdGift
            // and hides the text, so the inner check skips the label and the countdown stays
            // stopped until EV_REFRESH_GIFT_PACKAGE_TIME runs RefreshAdGiftTime again.
            RefreshAdGiftTime(gameObject);
            if (isTimingAdGift)
            {
                //刷新显示时间
                giftTimeText.text = TimeTools.GetHourStrByTs(GiftPackagePanel.NextAdTime - DateTime.Now);
            }
        }
    }

    private void InitComponent()
    {
        // Every lookup uses a fixed child name or path, so renaming an object in the prefab breaks
        // the matching Find here.
        buttonsRoot = transform.Find("Buttons");

        shareButton = buttonsRoot.Find("shareButton").gameObject;
        UIEventListener.Get(shareButton).onClick = OnClickShareButton;
        settingButton = buttonsRoot.Find("settingButton").gameObject;
        UIEventListener.Get(settingButton).onClick = OnClickSettingButton;
        settingButtonsRoot = buttonsRoot.Find("settingButtons").gameObject;
        openShakeStaButton = settingButtonsRoot.transform.Find("openShakeButton").gameObject;
        // Each open/close pair starts with exactly one button active, mirroring the stored
        // IsCloseShake or IsCloseVoice flag; both buttons of a pair share one handler that tells
        // them apart by object name.
        openShakeStaButton.SetActive(!UserDataManager.Instance.IsCloseShake);
        UIEventListener.Get(openShakeStaButton).onClick = OnClickShake;
        openVoiceStaButton = settingButtonsRoot.transform.Find("openVoiceButton").gameObject;
        openVoiceStaButton.SetActive(!UserDataManager.Instance.IsCloseVoice);
        UIEventListener.Get(openVoiceStaButton).onClick = OnClickVoice;
        closeShakeStaButton = settingButtonsRoot.transform.Find("closeShakeButton").gameObject;
        closeShakeStaButton.SetActive(UserDataManager.Instance.IsCloseShake);
        UIEventListener.Get(closeShakeStaButton).onClick = OnClickShake;
        closeVoiceStaButton = settingButtonsRoot.transform.Find("closeVoiceButton").gameObject;
        closeVoiceStaButton.SetActive(UserDataManager.Instance.IsCloseVoice);
        UIEventListener.Get(closeVoiceStaButton).onClick = OnClickVoice;
        signButton = buttonsRoot.Find("signButton").gameObject;
        UIEventListener.Get(signButton).onClick = OnClickSignButton;

        playButton = buttonsRoot.Find("playButton").gameObject;
        UIEventListener.Get(playButton).onClick = ClickPlayButton;
        atmButton = buttonsRoot.Find("atmButton").gameObject;
        UIEventListener.Get(atmButton).onClick = OnClickAtmButton;
        rankButton = buttonsRoot.Find("rankButton").gameObject;
        UIEventListener.Get(rankButton).onClick = OnClickRankButton;
        cashCardButton = buttonsRoot.Find("cashCardButton").gameObject;
        UIEventListener.Get(cashCardButton).onClick = OnClickCashCardButton;
        evaluateButton = buttonsRoot.Find("evaluateButton").gameObject;
        UIEventListener.Get(evaluateButton).onClick = OnClickEvaluateButton;
        shopButton = buttonsRoot.Find("shopButton").gameObject;
        UIEventListener.Get(shopButton).onClick = OnClickShopButton;
        rotaryButton = buttonsRoot.Find("rotaryButton").gameObject;
        UIEventListener.Get(rotaryButton).onClick = OnClickRotaryButton;
        giftPackageButton = buttonsRoot.Find("giftPackageButton").gameObject;
        UIEventListener.Get(giftPackageButton).onClick = OnClickGiftButton;
        giftTimeText = giftPackageButton.transform.Find("Text").GetComponent<Text>();

        inputNameImage = transform.Find("inputNameImage").gameObject;
        inputNameImage.SetActive(true);
        inputName = inputNameImage.transform.Find("InputField").GetComponent<InputField>();
        okButton = inputNameImage.transform.Find("okButton").gameObject;
        UIEventListener.Get(okButton).onClick = OnClickOkButton;
        // The name box is left hidden here; RefreshInputNameShow in Start decides whether it
        // shows.
        inputNameImage.SetActive(false);

        effect = transform.Find("logo/Particle System").gameObject;
        // Paired with the RemoveEventListener calls in OnDestroy.
        EventDispatcher.Instance.AddEventListener(EventNameList.EV_SHOW_MAIN_EFFECT, ShowEffect);

        nameText = transform.Find("Name").GetComponent<Text>();

        EventDispatcher.Instance.AddEventListener( EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME, RefreshAdGiftTime );
    }

    private void OnClickSettingButton(GameObject obj)
    {
        float scale = settingButtonsRoot.transform.localScale.x;
        // Clicks while the row sits between 0 and 1 are ignored, so a new animation never starts
        // mid-way; this relies on Update snapping the scale to exactly 0 or 1.
        if (scale != 1.0f && scale != 0.0f)
        {
            return;
        }
        if (scale == 1.0f)
        {
            targetScaleX = 0.0f;
        }
        else
        {
            targetScaleX = 1.0f;
        }

        isStartScalling = true;
    }

    private void OnClickVoice(GameObject obj)
    {
        // Clicking the open button turns voice off: the flag becomes true and the close button
        // replaces it. The compared name must match the hierarchy name used in InitComponent.
        if (obj.name == "openVoiceButton")
        {
            UserDataManager.Instance.IsCloseVoice = true;
            openVoiceStaButton.SetActive(false);
            closeVoiceStaButton.SetActive(true);
        }
        else
        {
            UserDataManager.Instance.IsCloseVoice = false;
            openVoiceStaButton.SetActive(true);
            closeVoiceStaButton.SetActive(false);
        }
    }

    private void OnClickShake(GameObject obj)
    {
        // Same scheme as OnClickVoice: the open button sets IsCloseShake to true and swaps in the
        // close button.
        if (obj.name == "openShakeButton")
        {
            UserDataManager.Instance.IsCloseShake = true;
            openShakeStaButton.SetActive(false);
            closeShakeStaButton.SetActive(true);
        }
        else
        {
            UserDataManager.Instance.IsCloseShake = false;
            openShakeStaButton.SetActive(true);
            closeShakeStaButton.SetActive(false);
        }
    }

    public void ClickPlayButton(GameObject obj)
    {
        // The level is created first, then the UI stack is cleared and this object destroyed; the
        // destroy triggers OnDestroy, which removes the event listeners.
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
        Destroy(gameObject);
    }

    private void OnClickShareButton(GameObject obj)
    {

    }
    
    private void OnClickAtmButton(GameObject obj)
    {
		// The TkEvent call is made only when ShowInsertAd returns true; the ATM panel opens either
		// way.
		if (AdsManager.Instance.ShowInsertAd ()) {
			TalkingDataTools.Instance.TkEvent ("TK_PLAY_INSERT_AD", "ClickATM");
		}
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_ATM);
    }

    private void OnClickRankButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_RANK);
    }
    private void OnClickCashCardButton(GameObject obj)
    {
        TalkingDataTools.Instance.TkEvent("TK_CLICK_CASH_CARD", string.Empty);
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_CASH_CARD);
    }
    private void OnClickEvaluateButton(GameObject obj)
    {
        // Opens a fixed store page URL; no panel is created, so the effect is left as it is.
        Application.OpenURL( "https://play.google.com/store/apps/details?id=com.zenledor.cashballgo" );
    }
    private void OnClickShopButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_SHOP);
    }

    private void OnClickRotaryButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_ROTARY);
    }

    private void OnClickGiftButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_GIFT_PACKAGE);
    }

    private void OnClickSignButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);
    }

    public void RefreshAdGiftTime(object obj)
    {
        // Positive seconds left means the countdown runs; at zero or past it, timing stops and the
        // label is hidden.
        isTimingAdGift = (GiftPackagePanel.NextAdTime - DateTime.Now).TotalSeconds > 0;
        giftTimeText.gameObject.SetActive(isTimingAdGift);
    }

    public void RefreshInputNameShow()
    {
        // A null or empty stored name shows the name box and hides the effect; any stored name
        // does the opposite.
        bool inputNameShow = string.IsNullOrEmpty(UserDataManager.Instance.UserName);
        effect.SetActive(!inputNameShow);
        inputNameImage.SetActive(inputNameShow);
    }

    public void OnClickOkButton(GameObject obj)
    {
        string name = inputName.text;
        // An empty entry leaves the box open and the name unchanged; RefreshName still runs and
        // repaints the current name.
        if(!string.IsNullOrEmpty(name))
        {
            UserDataManager.Instance.UserName = name;
            inputNameImage.SetActive(false);
            effect.SetActive(true);
        }
        RefreshName();
    }

    public void ShowEffect(object obj)
    {
        effect.SetActive(true);
    }

    private void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventListener(EventNameList.EV_SHOW_MAIN_EFFECT, ShowEffect);
        EventDispatcher.Instance.RemoveEventListener(EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME, RefreshAdGiftTime);
    }

    private void RefreshName()
    {
        // With no stored name the label shows only the prefix.
        nameText.text ="ID:"+ UserDataManager.Instance.UserName;
    }

    private void CheckOpenSignPanel()
    {
        // HaveOpenSign lives on UIManager, so once the sign panel has been auto-opened, later
        // MainUi instances skip it while that flag stays true.
        if (!UIManager.Instance.HaveOpenSign)
        {
            if(!CheckSevenDayFromFirst())
            {
                UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);
                UIManager.Instance.HaveOpenSign = true;
            }
        }
    }

    bool CheckSevenDayFromFirst()
    {
        DateTime firstLogindayTime = UIManager.Instance.GetFirstLoginDayTime();
        DateTime firstPlusSeven = firstLogindayTime.AddDays(7);
        DateTime curDayTime = DateTime.Now;
        // True only when now is past first login plus 7 days and not on that same day as judged by
        // TimeTools.IsSameDay. Example: a first login on day 1 sets day 8 as the limit; during day
        // 8 this returns false and the sign panel may auto-open, from day 9 on it returns true.
        if ((firstPlusSeven - curDayTime).TotalSeconds < 0 && !TimeTools.IsSameDay(firstPlusSeven,curDayTime))
        {
            return true;
        }

        return false;
    }
}

/*
 * Shop tile for one trail, built the same way as the skin tile but backed by TrailDataObject.
 * InitUi draws the trail sprite and shows price, coin, diamond, ad or sign-in markers from getType
 * and the unlock and selection state. It then binds the one button to buy, watch an ad, go to
 * sign-in or select. Buying spends coins or diamonds, unlocks the trail and redraws the tile.
 * Selecting redraws the tile that ShopPanel last registered as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailShopItem : MonoBehaviour {

    private GameObject clickButton;
    private Text priceText;
    private GameObject coinIcon;
    private GameObject adIcon;
    private GameObject diamondIcon;
    private GameObject selectText;
    private Image trailSprite;

    private TrailDataObject trailDataObject;
    private TrailData curTrailData;
    private ShopPanel shopPanel;
    private GameObject selectIcon;
    private GameObject signText;
   
    void Awake()
    {
        InitComponent();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Finds the child objects by name; Awake runs it so InitUi can use them.
    /// </summary>
    public void InitComponent()
    {
        clickButton = transform.Find("clickButton").gameObject;
        priceText = clickButton.transform.Find("priceText").GetComponent<Text>();
        coinIcon = clickButton.transform.Find("coinIcon").gameObject;
        adIcon = clickButton.transform.Find("adIcon").gameObject;
        diamondIcon = clickButton.transform.Find("diamondIcon").gameObject;
        selectText = clickButton.transform.Find("selectText").gameObject;
        trailSprite = transform.Find("trailSprite").GetComponent<Image>();

        trailDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("TrailDataObject") as TrailDataObject;

        selectIcon = transform.Find("selectIcon").gameObject;
        signText = clickButton.transform.Find("signText").gameObject;
    }

    public void InitUi(TrailData trailData, ShopPanel shopPanel)
    {
        curTrailData = trailData;
        this.shopPanel = shopPanel;

        trailSprite.sprite = AtlasManager.Instance.GetSpriteByName(curTrailData.atlasName, curTrailData.spriteName);
        bool isUnlock = trailDataObject.IsTrailUnlocked(curTrailData.id);
        int getType = curTrailData.getType;
        bool isSelect = trailDataObject.GetCurSelectTrailId() == curTrailData.id;

        // Coin (1) and diamond (2) trails show their price only while locked; ad (3) and sign-in
        // (4) show their own marker instead.
        priceText.gameObject.SetActive((getType == 1 || getType == 2) && !isUnlock);
        priceText.text = curTrailData.price.ToString();

        coinIcon.SetActive(getType == 1 && !isUnlock);
        diamondIcon.SetActive(getType == 2 && !isUnlock);
        adIcon.SetActive(getType == 3 && !isUnlock);
        signText.SetActive(curTrailData.getType == 4 && !isUnlock);
        selectText.SetActive(isUnlock && !isSelect);
        // When the trail is both unlocked and selected, the button is hidden and the select icon
        // appears in its place.
        clickButton.SetActive(!(isUnlock && isSelect));
        selectIcon.SetActive(isUnlock && isSelect);

        if (isUnlock && isSelect)
        {
            // This keeps ShopPanel's current trail tile up to date for ClickSelectTrail.
            shopPanel.SetCurTrailItem(this);
        }


        // Every call replaces the previous onClick, so a purchase turns the button into a select
        // button on the redraw. A locked trail whose getType is not 1 to 4 keeps its old handler.
        if (isUnlock)
        {
            UIEventListener.Get(clickButton).onClick = ClickSelectTrail;
        }
        else if (getType == 1)
        {
            UIEventListener.Get(clickButton).onClick = GetTrailByCoin;
        }
        else if (getType == 2)
        {
            UIEventListener.Get(clickButton).onClick = GetTrailByDiamond;
        }
        else if (getType == 3)
        {
            UIEventListener.Get(clickButton).onClick = ClickGetTrailByAd;
        }
        else if (getType == 4)
        {
            UIEventListener.Get(clickButton).onClick = ClickSignInGetTrail;
        }
    }

    public void RefreshUI()
    {
        InitUi(curTrailData, shopPanel);
    }

    public void ClickSelectTrail(GameObject obj)
    {
        trailDataObject.SelectTrail(curTrailData.id);
        // Fetched before this tile redraws, because RefreshUI makes this tile the current one; the
        // previous tile then redraws as unselected.
        TrailShopItem item = shopPanel.GetCurTrailItem();
        if (item != null)
        {
            item.RefreshUI();
        }
        RefreshUI();
    }

    public void GetTrailByCoin(GameObject obj)
    {
        int price = curTrailData.price;
        // A balance below the price leaves everything unchanged.
        if (UserDataManager.Instance.Coin >= price)
        {
            TalkingDataTools.Instance.TkEvent("TK_BUY_TRAIL", curTrailData.id.ToString());
            UserDataManager.Instance.ChangeCoin(-price);
            GetThisTrail();
            // The redraw shows the trail as unlocked and selectable, and the panel refreshes the
            // currency it displays.
            RefreshUI();
            shopPanel.RefreshCurMonney();
            Util.PlayVoice("buy");
        }
    }

    public void GetTrailByDiamond(GameObject obj)
    {
        int price = curTrailData.price;
        if (UserDataManager.Instance.Diamond >= price)
        {
            UserDataManager.Instance.ChangeDiamond(-price);
            GetThisTrail();
            RefreshUI();
            shopPanel.RefreshCurMonney();
            Util.PlayVoice("buy");
        }
    }

    public void ClickGetTrailByAd(GameObject obj)
    {
        // The panel is told only when the ad call returns true, and it gets this tile to act on.
        if (AdsManager.Instance.ShowVedioAd())
        {
            shopPanel.GetTrailByAd(this);
        }
    }

    public void GetThisTrail()
    {
        trailDataObject.SetTrailUnlockSta(curTrailData.id,true);
    }

    public void ClickSignInGetTrail(GameObject obj)
    {
        // Closes the current UI and opens the sign-in panel.
        UIManager.Instance.PopUi();
        UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);
    }
}

/*
 * Shop tile for one skin. InitUi draws the sprite and shows the price, currency, ad or sign-in
 * markers according to getType and the unlock and selection state in SkinDataObject. It also binds
 * the button to the matching action. Purchases take currency through UserDataManager, unlock the
 * skin and redraw the tile. Selection goes through ShopPanel, which remembers the tile of the
 * selected skin so the old tile can be redrawn when another is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : MonoBehaviour
{

    private GameObject clickButton;
    private Text priceText;
    private GameObject coinIcon;
    private GameObject adIcon;
    private GameObject diamondIcon;
    private GameObject selectText;
    private Image skinSprite;

    private SkinDataObject skinDataObject;
    private SkinData curSkinData;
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
    /// Finds child objects by name. Awake calls it so the references are ready before InitUi.
    /// </summary>
    public void InitComponent()
    {
        clickButton = transform.Find("clickButton").gameObject;
        priceText = clickButton.transform.Find("priceText").GetComponent<Text>();
        coinIcon = clickButton.transform.Find("coinIcon").gameObject;
        adIcon = clickButton.transform.Find("adIcon").gameObject;
        diamondIcon = clickButton.transform.Find("diamondIcon").gameObject;
        selectText = clickButton.transform.Find("selectText").gameObject;
        skinSprite = transform.Find("skinSprite").GetComponent<Image>();

        skinDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("SkinDataObject") as SkinDataObject;

        selectIcon = transform.Find("selectIcon").gameObject;
        signText = clickButton.transform.Find("signText").gameObject;
    }

    public void InitUi(SkinData skinData,ShopPanel shopPanel)
    {
        curSkinData = skinData;
        this.shopPanel = shopPanel;

        skinSprite.sprite = AtlasManager.Instance.GetSpriteByName(curSkinData.atlasName, curSkinData.spriteName);
        bool isUnlock = skinDataObject.IsSkinUnlocked(curSkinData.id);
        int getType = curSkinData.getType;
        bool isSelect = skinDataObject.GetCurSelectSkinId() == curSkinData.id;

        // getType values are 1 coin, 2 diamond, 3 ad and 4 sign-in. The price shows only for coin
        // and diamond skins that are still locked.
        priceText.gameObject.SetActive((getType == 1 || getType == 2) && !isUnlock);
        priceText.text = curSkinData.price.ToString();

        coinIcon.SetActive(getType == 1 && !isUnlock);
        diamondIcon.SetActive(getType == 2 && !isUnlock);
        adIcon.SetActive(getType == 3 && !isUnlock);
        selectText.SetActive(isUnlock && !isSelect);
        signText.SetActive(curSkinData.getType == 4 && !isUnlock);
        // An unlocked, selected skin hides the button and shows the select icon; an unlocked skin
        // that is not selected shows the select text instead.
        clickButton.SetActive(!(isUnlock && isSelect));
        selectIcon.SetActive(isUnlock && isSelect);

        if (isUnlock && isSelect)
        {
            // Registering here keeps ShopPanel pointing at the selected skin's tile, which
            // ClickSelectSkin reads later.
            shopPanel.SetCurSkinItem(this);
        }

        
        // Each call replaces the button's single onClick, so after a purchase the same button
        // becomes a select button. A locked skin whose getType is outside 1 to 4 keeps whatever
        // handler it had.
        if (isUnlock)
        {
            UIEventListener.Get(clickButton).onClick = ClickSelectSkin;
        }
        else if(getType == 1)
        {
            UIEventListener.Get(clickButton).onClick = GetSkinByCoin;
        }
        else if (getType == 2)
        {
            UIEventListener.Get(clickButton).onClick = GetSkinByDiamond;
        }
        else if (getType == 3)
        {
            UIEventListener.Get(clickButton).onClick = ClickGetSkinByAd;
        }
        else if(getType == 4)
        {
            UIEventListener.Get(clickButton).onClick = ClickSignInGetSkin;
        }
    }

    public void RefreshUI()
    {
        InitUi(curSkinData, shopPanel);
    }

    public void ClickSelectSkin(GameObject obj)
    {
        skinDataObject.SelectSkin(curSkinData.id);
        // The old tile is read before this tile refreshes, because RefreshUI re-registers this
        // tile as current. The old tile redraws to its unselected state first.
        SkinShopItem item = shopPanel.GetCurSkinItem();
        if (item != null)
        {
            item.RefreshUI();
        }
        RefreshUI();
    }

    public void GetSkinByCoin(GameObject obj)
    {
        int price = curSkinData.price;
        // Nothing happens when the coins are below the price.
        if (UserDataManager.Instance.Coin >= price)
        {
            TalkingDataTools.Instance.TkEvent("TK_BUY_SKIN", curSkinData.id.ToString());
            UserDataManager.Instance.ChangeCoin(-price);
            GetThisSkin();
            // Redrawing after the unlock switches the tile to its unlocked, selectable state; the
            // panel then updates the balance it shows.
            RefreshUI();
            shopPanel.RefreshCurMonney();
            Util.PlayVoice("buy");
        }
    }

    public void GetSkinByDiamond(GameObject obj)
    {
        int price = curSkinData.price;
        if (UserDataManager.Instance.Diamond >= price)
        {
            UserDataManager.Instance.ChangeDiamond(-price);
            GetThisSkin();
            RefreshUI();
            shopPanel.RefreshCurMonney();
            Util.PlayVoice("buy");
        }
    }

    public void ClickGetSkinByAd(GameObject obj)
    {
        // The tile hands itself to the panel only when the ad call reports success; the panel
        // handles the rest.
        if (AdsManager.Instance.ShowVedioAd())
        {
            shopPanel.GetSkinByAd(this);
        }
    }

    public void ClickSignInGetSkin(GameObject obj)
    {
        // Closes the current UI and opens the sign-in panel, where sign-in skins are earned.
        UIManager.Instance.PopUi();
        UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);
    }

    public void GetThisSkin()
    {
        skinDataObject.SetSkinUnlockSta(curSkinData.id, true);
    }
}

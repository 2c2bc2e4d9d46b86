/*
 * Shows a shop with two tabs, skins and trails, each a scroll list built by instantiating one item
 * prefab per data entry and handing each item this panel. The skin list is built in Start; the
 * trail list is built the first time its tab opens. The panel keeps the item chosen for bulk
 * purchase on each tab and the one item awaiting a video ad reward, and it shows the three
 * balances.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour
{
    private GameObject skinShop, trailShop, closeButton;
    private Image skinShopButton, trailShopButton;
    /// <summary>
    /// Starting as true matches InitComponent, which hides the trail tab.
    /// </summary>
    public bool isSkinShop=true;

    private Transform skinRoot, trailRoot;


    public SkinShopItem curSkinItem;
    public TrailShopItem curTrailItem;

    /// <summary>
    /// Set before the video ad plays, and the other one cleared. ShowVedioAdComplete grants the one
    /// that is set, whichever tab is open, then clears both.
    /// </summary>
    public SkinShopItem curAdSkinItem;
    public TrailShopItem curAdTrailItem;

    private SkinDataObject skinDataObject;
    private List<SkinData> skinDataList;

    private TrailDataObject trailDataObject;
    private List<TrailData> trailDataList;

    /// <summary>
    /// Keeps the trail list from being built twice when its tab is reopened.
    /// </summary>
    public bool isInitTrailShop = false;

    private Text diamondNum, cashNum, coinNum;

    void Awake()
    {
        InitComponent();
    }


    void Start()
    {
        // The data lists are read in Awake, so they exist before the items are built here.
        InitSkinShopData();

        RefreshCurMonney();
    }

    void Update()
    {

    }

    public void InitComponent()
    {
        skinShop = transform.Find("SkinShop").gameObject;
        trailShop = transform.Find("TrailShop").gameObject;

        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
        skinShopButton = transform.Find("skinButton").GetComponent<Image>();
        UIEventListener.Get(skinShopButton.gameObject).onClick = OnClickSkinShop;
        trailShopButton = transform.Find("effectButton").GetComponent<Image>();
        UIEventListener.Get(trailShopButton.gameObject).onClick = OnClickTrailShop;
        skinRoot = skinShop.transform.Find("Scroll View/Viewport/Content").transform;
        trailRoot = trailShop.transform.Find("Scroll View/Viewport/Content").transform;

        skinDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("SkinDataObject") as SkinDataObject;
        skinDataList = skinDataObject.GetSkinDataList();

        trailDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("TrailDataObject") as TrailDataObject;
        trailDataList = trailDataObject.GetTrailDataList();

        trailShop.SetActive(false);

        diamondNum = transform.Find("Diamond/Text").GetComponent<Text>();
        cashNum = transform.Find("Cash/Text").GetComponent<Text>();
        coinNum = transform.Find("Coin/Text").GetComponent<Text>();
    }

    public void InitSkinShopData()
    {
        foreach (SkinData data in skinDataList)
        {
            // The prefab is looked up on each pass; each copy is parented under the scroll content
            // and given its data and this panel.
            GameObject skinItemPrefab = Util.GetObjectByPath("Prefabs/skinShopItem");
            GameObject go = Instantiate(skinItemPrefab, skinRoot);
            go.GetComponent<SkinShopItem>().InitUi(data, this);
        }
    }

    public void InitTrailShopData()
    {
        foreach (TrailData data in trailDataList)
        {
            GameObject trailItemPrefab = Util.GetObjectByPath("Prefabs/trailShopItem");
            GameObject go = Instantiate(trailItemPrefab, trailRoot);
            go.GetComponent<TrailShopItem>().InitUi(data, this);
        }
    }

    /// <summary>
    /// 设置当前批量购买时候选中的皮肤项
    /// </summary>
    public void SetCurSkinItem(SkinShopItem skinItem)
    {
        // Stored only; callers read it back through GetCurSkinItem.
        curSkinItem = skinItem;
    }
    /// <summary>
    /// 设置当前批量购买时候选中的特效项
    /// </summary>
    public void SetCurTrailItem(TrailShopItem trailItem)
    {
        curTrailItem = trailItem;
    }

    /// <summary>
    /// 取得当前批量购买时候选中的皮肤项
    /// </summary>
    public SkinShopItem GetCurSkinItem()
    {
        return curSkinItem;
    }
    /// <summary>
    /// 取得当前批量购买时候选中的特效项
    /// </summary>
    public TrailShopItem GetCurTrailItem()
    {
        return curTrailItem;
    }

    /// <summary>
    /// 看广告得到的皮肤
    /// </summary>
    public void GetSkinByAd(SkinShopItem adSkinItem)
    {
        curAdSkinItem = adSkinItem;
        // Clearing the other field leaves at most one pending ad item.
        curAdTrailItem = null;
    }
    /// <summary>
    /// 看广告得到的特效
    /// </summary>
    public void GetTrailByAd(TrailShopItem adTrailItem)
    {
        curAdTrailItem = adTrailItem;
        curAdSkinItem = null;
    }

    public void OnClickSkinShop(GameObject obj)
    {
        // Clicking the tab that is already open does nothing, so the sprites are not reset and
        // nothing is rebuilt.
        if (isSkinShop)
        {
            return;
        }
        else
        {
            trailShop.SetActive(false);
            skinShop.SetActive(true);
            skinShopButton.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "shopSelect");
            trailShopButton.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "shopNoSelect");

            isSkinShop = true;
        }

    }

    public void OnClickTrailShop(GameObject obj)
    {
        if (!isSkinShop)
        {
            return;
        }
        else
        {
            trailShop.SetActive(true);
            skinShop.SetActive(false);

            // Built once, on first open; later opens only show the existing items.
            if (!isInitTrailShop)
            {
                InitTrailShopData();
                isInitTrailShop = true;
            }

            skinShopButton.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "shopNoSelect");
            trailShopButton.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "shopSelect");
            isSkinShop = false;


        }

    }

    private void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();

        // Pops this UI, then raises the main-effect event for listeners.
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT, null);
    }

    public void RefreshCurMonney()
    {
        // Read directly from the user data singleton; call again after a purchase to keep the
        // labels current.
        diamondNum.text = UserDataManager.Instance.Diamond + "";
        cashNum.text = UserDataManager.Instance.Dollar + "";
        coinNum.text = UserDataManager.Instance.Coin + "";
    }

    /// <summary>
    /// 看完广告得到的免费皮肤或者特效
    /// </summary>
    public void ShowVedioAdComplete()
    {
        // The pending ad item is granted even if the tab was switched during the ad.
        if (curAdSkinItem != null)
        {
            curAdSkinItem.GetThisSkin();
            curAdSkinItem.RefreshUI();
        }
        else
        {
            if (curAdTrailItem != null)
            {
                curAdTrailItem.GetThisTrail();
                curAdTrailItem.RefreshUI();
            }
        }
        // Cleared after granting, so a second completion call grants nothing.
        curAdSkinItem = null;
        curAdTrailItem = null;
    }
}

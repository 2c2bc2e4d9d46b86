/*
 * Victory screen. When it is created, it credits rewardCoinNum coins and shows them, then offers
 * home, the next level and a video ad that doubles the reward. When the ad finishes,
 * ShowVedioComplete credits the same amount again, and Update counts the label up to the doubled
 * total.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour {

    private GameObject homeButton;
    private Text rewardNum;
    private GameObject nextButton;
    private GameObject adDoubleRewardButton;

    public int rewardCoinNum = 50;
    public int changeSpeed = 50;

    private bool isStartChangeCoin;
    private float changeNumer;
    private int targetCoinNum;

    private bool haveClickAdButton;

    void Awake()
    {
        InitComponent();
    }

    // Use this for initialization
    void Start()
    {
        Util.PlayVoice("handClap");
        AdsManager.Instance.CheckShowInsertOverGame();
    }

    // Update is called once per frame
    void Update()
    {
        // With rewardCoinNum 50 and changeSpeed 50, the label counts from 50 to 100 in about one
        // second, then shows exactly "+ 100" and stops.
        if (isStartChangeCoin)
        {
            changeNumer += Time.deltaTime * changeSpeed;
            if (changeNumer >= targetCoinNum)
            {
                rewardNum.text = "+ " + targetCoinNum;
                isStartChangeCoin = false;
            }
            else
            {
                rewardNum.text = "+ " + (int)changeNumer;
            }
        }
    }

    void InitComponent()
    {
        homeButton = transform.Find("homeButton").gameObject;
        UIEventListener.Get(homeButton).onClick = OnClickHomeButton;
        rewardNum = transform.Find("Contains/getCoinNum").GetComponent<Text>();
        rewardNum.text = "+ " + rewardCoinNum;
        // The base coins are credited as soon as the panel wakes, whichever button is pressed
        // afterwards.
        UserDataManager.Instance.ChangeCoin(rewardCoinNum);
        nextButton = transform.Find("Contains/nextButton").gameObject;
        UIEventListener.Get(nextButton).onClick = OnClickNextButton;
        adDoubleRewardButton = transform.Find("Contains/doubleRewardButton").gameObject;
        UIEventListener.Get(adDoubleRewardButton).onClick = OnClickDoubleReward;
    }

    #region UI事件回调
    void OnClickHomeButton(GameObject obj)
    {
        UIManager.Instance.PopAll();
        UIManager.Instance.CreateUI(UIType.UI_MAIN);
    }

    void OnClickNextButton(GameObject obj)
    {
        // Builds the next level, then closes all UI.
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
    }

    void OnClickDoubleReward(GameObject obj)
    {
        // The analytics event is sent once per panel; the ad is requested on every click.
        if (!haveClickAdButton)
        {
            TalkingDataTools.Instance.TkEvent("TK_EFFECT_CLICK_DOUBLE_REWARD", string.Empty);
            haveClickAdButton = true;
        }
        AdsManager.Instance.ShowVedioAd();
    }

    //观看视频结束后的回调
    public void ShowVedioComplete()
    {
        // Hiding the button ends further double requests from this panel. The second credit equals
        // the base reward, so the total becomes twice the base and the count-up starts from the
        // base.
        adDoubleRewardButton.SetActive(false);

        UserDataManager.Instance.ChangeCoin(rewardCoinNum);
        targetCoinNum = rewardCoinNum * 2;
        changeNumer = rewardCoinNum;
        isStartChangeCoin = true;
    }

    #endregion

}

/*
 * Runs the ATM panel where coins are traded for dollars or diamonds at the inspector rates, within
 * a daily cap stored in PlayerPrefs under a per-day key. The pending amount lives only in the
 * curExchangeNumText label and is read back by parsing; each write repaints the coin cost. The add
 * and minus buttons step it once on press and repeat while held through Update, and AddExchangeNum
 * refuses steps that pass the daily cap or the player's coins. OnClickExchange rechecks, moves the
 * currencies through UserDataManager, adds to today's count and resets the pending amount; closing
 * fires EV_SHOW_MAIN_EFFECT for the main screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyExchangePanel : MonoBehaviour
{
    /// <summary>
    /// Dollar units exchanged today. The key is today's date as yyyy:MM:dd plus a suffix, so each
    /// new day reads a fresh key that defaults to 0 and the cap starts over with no reset code.
    /// </summary>
    public int CurExchangeDollarNum
    {
        get
        {
            return PlayerPrefs.GetInt(System.DateTime.Now.ToString("yyyy:MM:dd") + "ExchangeDollarNum",0);

        }
        set
        {
            PlayerPrefs.SetInt(System.DateTime.Now.ToString("yyyy:MM:dd") + "ExchangeDollarNum",value);
        }
    }

    /// <summary>
    /// Same per-day key scheme as CurExchangeDollarNum, counting diamond units.
    /// </summary>
    public int CurExchangeDiamondNum
    {
        get
        {
            return PlayerPrefs.GetInt(System.DateTime.Now.ToString("yyyy:MM:dd") + "ExchangeDiamondNum",0);

        }
        set
        {
            PlayerPrefs.SetInt(System.DateTime.Now.ToString("yyyy:MM:dd") + "ExchangeDiamondNum",value);
        }
    }

    #region const var
    /// <summary>
    /// Exchange type ids held in curExchangeType; any other value makes IsLimitThisChange block
    /// every change.
    /// </summary>
    public const int COIN_TO_DOLLAR = 1;
    public const int COIN_TO_DIAMOND = 2;
    #endregion

    #region const var
    /// <summary>
    /// Coins per unit: 1000 coins buy one dollar, 100 coins one diamond. Daily caps count units,
    /// not coins; with the diamond cap at 0 any positive amount exceeds it, so every diamond step
    /// is refused unless the value is raised.
    /// </summary>
    public int CoinToDollar = 1000;
    public int CoinToDiamond = 100;
    public int ExchangeDollarLimit = 500;
    public int ExchangeDiamondLimit = 0;
    #endregion

    #region public var
    /// <summary>
    /// Starts in dollar mode; OnClickSwitch toggles between the two ids.
    /// </summary>
    public int curExchangeType = COIN_TO_DOLLAR;
    public float timeBetweenChange = 0.3f;
    #endregion

    #region private var
    private GameObject bank;
    private Text cashRateText;
    private Text diamondRateText;
    private Text dailyLimitText;
    private Text curExchangeNumText;
    private GameObject addButton;
    private GameObject minusButton;
    private GameObject switchButton;
    private GameObject exchangeButton;

    private GameObject cashLittleIcon;
    private GameObject diamondLittleIcon;

    private GameObject cashIcon;
    private GameObject diamondIcon;

    /// <summary>
    /// Held-state flags, set by the down handlers and cleared by the up handlers.
    /// </summary>
    private bool startAdd;
    private bool startMinus;

    private GameObject closeButton;

    /// <summary>
    /// Shared by the add and minus repeats; each down handler zeroes it.
    /// </summary>
    private float timer;

    private Text needCoinNumText;

    private Text diamondNum;
    private Text cashNum;
    private Text coinNum;
    #endregion

    #region property
    /// <summary>
    /// Reads the label back with int.Parse, so the label must always hold a plain integer; the
    /// setter keeps that true and repaints the coin cost.
    /// </summary>
    private int CurExchangeNum
    {
        get
        {
            return int.Parse(curExchangeNumText.text);
        }
        set
        {
            curExchangeNumText.text = value.ToString();
            RefreshNeedCoinNum();
        }
    }
    #endregion

    #region function
    private void Awake()
    {
        InitComponent();
    }

    private void Start()
    {
        RefreshUi();
        RefreshCurMonney();
    }

    /// <summary>
    /// Holding a button repeats once every timeBetweenChange: the timer restarts after each step.
    /// Both buttons share one timer.
    /// </summary>
    private void Update()
    {
        if (startAdd)
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenChange)
            {
                AddExchangeNum();
                timer = 0;
            }
        }
        if (startMinus)
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenChange)
            {
                MinusExchangeNum();
                timer = 0;
            }
        }
    }

    public void InitComponent()
    {
        bank = transform.Find("Bank").gameObject;
        cashRateText = bank.transform.Find("exchangeRate/cashRateText").GetComponent<Text>();
        // Rate labels are written once here, so rates changed later are not reflected in them.
        cashRateText.text = CoinToDollar.ToString();
        diamondRateText = bank.transform.Find("exchangeRate/diamondRateText").GetComponent<Text>();
        diamondRateText.text = CoinToDiamond.ToString();
        dailyLimitText = bank.transform.Find("dailyLimitText/dailyLimitNum").GetComponent<Text>();
        curExchangeNumText = bank.transform.Find("exchangeNum").GetComponent<Text>();
        switchButton = bank.transform.Find("swithcButton").gameObject;
        UIEventListener.Get(switchButton).onClick = OnClickSwitch;
        exchangeButton = bank.transform.Find("exchangeButton").gameObject;
        UIEventListener.Get(exchangeButton).onClick = OnClickExchange;
        addButton = bank.transform.Find("adjustButton/addButton").gameObject;
        UIEventListener.Get(addButton).onDown = OnDownAdd;
        UIEventListener.Get(addButton).onUp = OnUpAdd;
        minusButton = bank.transform.Find("adjustButton/minusButton").gameObject;
        UIEventListener.Get(minusButton).onDown = OnDownMinus;
        UIEventListener.Get(minusButton).onUp = OnUpMinus;
        cashIcon = bank.transform.Find("exchangeCashIcon").gameObject;
        diamondIcon = bank.transform.Find("exchangeDiamondIcon").gameObject;
        cashLittleIcon = bank.transform.Find ("cashIcon").gameObject;
        diamondLittleIcon = bank.transform.Find ("diamondIcon").gameObject;
        needCoinNumText = bank.transform.Find("needCoinNum").GetComponent<Text>();
        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
        // needCoinNumText must be found before this line, because the setter calls
        // RefreshNeedCoinNum, which writes to it.
        CurExchangeNum = 0;
        diamondNum = transform.Find ("Diamond/Text").GetComponent<Text>();
        cashNum = transform.Find ("Cash/Text").GetComponent<Text>();
        coinNum = transform.Find ("Coin/Text").GetComponent<Text>();
    }

    public void RefreshUi()
    {
        // Any pending amount is dropped on each refresh, including a type switch, so an amount
        // picked at one rate is never exchanged at the other.
        CurExchangeNum = 0;
        if (curExchangeType == COIN_TO_DOLLAR)
        {
            cashIcon.SetActive(true);
            diamondIcon.SetActive(false);
            cashLittleIcon.SetActive(true);
            diamondLittleIcon.SetActive(false);
            dailyLimitText.text = CurExchangeDollarNum+"/"+ ExchangeDollarLimit;
        }
        if (curExchangeType == COIN_TO_DIAMOND)
        {
            cashIcon.SetActive(false);
            diamondIcon.SetActive(true);
            cashLittleIcon.SetActive(false);
            diamondLittleIcon.SetActive(true);
            dailyLimitText.text = CurExchangeDiamondNum+"/"+ ExchangeDiamondLimit;
        }
    }

    public void OnClickSwitch(GameObject obj)
    {
        curExchangeType = (curExchangeType == COIN_TO_DOLLAR) ? COIN_TO_DIAMOND : COIN_TO_DOLLAR;
        RefreshUi();
    }

    public void AddExchangeNum()
    {
        // Checks the cap with the amount after this step. Example: cap 500, 498 exchanged today
        // and 2 pending gives 3 + 498 = 501, so the step is refused.
        if (IsLimitThisChange(CurExchangeNum + 1))
        {
            return;
        }
        int coin = UserDataManager.Instance.Coin;
        int coinPerUnit = (curExchangeType == COIN_TO_DOLLAR) ? CoinToDollar : CoinToDiamond;
        // Then checks coins against the whole new amount. Example: 2500 coins at 1000 per dollar
        // allows 1 and 2, but 3 needs 3000 and is refused.
        if (coin >= (CurExchangeNum + 1) * coinPerUnit)
        {
            CurExchangeNum++;
        }
    }

    public void MinusExchangeNum()
    {
        // The pending amount never goes below 0.
        if(CurExchangeNum > 0)
        {
            CurExchangeNum--;
        }
    }

    public void OnDownAdd(GameObject obj)
    {
        // One step happens on press; repeats come from Update only after a full timeBetweenChange,
        // because the timer is zeroed here.
        AddExchangeNum();
        startAdd = true;
        timer = 0;
    }

    public void OnUpAdd(GameObject obj)
    {
        startAdd = false;
    }

    public void OnDownMinus(GameObject obj)
    {
        MinusExchangeNum();
        startMinus = true;
        timer = 0;
    }

    public void OnUpMinus(GameObject obj)
    {
        startMinus = false;
    }

    public void OnClickExchange(GameObject obj)
    {
        int exchangeNum = CurExchangeNum;
        // With nothing pending the method returns before any balance refresh or sound.
        if(exchangeNum == 0)
        {
            return;
        }
        // Uses the default addNum of 1, testing whether one more unit fits in today's cap;
        // AddExchangeNum already held the pending amount within the cap.
        if (IsLimitThisChange())
        {
            return;
        }
        int coin = UserDataManager.Instance.Coin;
        if (curExchangeType == COIN_TO_DOLLAR)
        {
            int needCoin = exchangeNum * CoinToDollar;
            // Coins are read again here because they may have changed after the amount was picked;
            // if short, nothing changes and the pending amount stays.
            if (needCoin <= coin)
            {
                UserDataManager.Instance.ChangeCoin(-needCoin);
                UserDataManager.Instance.ChangeDollar(exchangeNum);
                TalkingDataTools.Instance.TkEvent("TK_ATM_CASH", exchangeNum.ToString());
                TalkingDataTools.Instance.TkGetVirtualMonney(exchangeNum, "atm兑换");
                CurExchangeNum = 0;
                // Today's count grows only after the currencies move, and its label is repainted
                // directly.
                CurExchangeDollarNum += exchangeNum;
                dailyLimitText.text = CurExchangeDollarNum + "/" + ExchangeDollarLimit;
            }
        }
        if (curExchangeType == COIN_TO_DIAMOND)
        {
            int needCoin = exchangeNum * CoinToDiamond;
            if (needCoin <= coin)
            {
                UserDataManager.Instance.ChangeCoin(-needCoin);
                UserDataManager.Instance.ChangeDiamond(exchangeNum);
                TalkingDataTools.Instance.TkEvent("TK_ATM_DIAMOND", exchangeNum.ToString());
                CurExchangeNum = 0;
                CurExchangeDiamondNum += exchangeNum;
                dailyLimitText.text = CurExchangeDiamondNum + "/" + ExchangeDiamondLimit;
            }
        }

        // Runs after both branches, so balances repaint and the sound plays even when a coin check
        // above failed.
        RefreshCurMonney();
        Util.PlayVoice( "ATM", 1.0f );
    }

    public bool IsLimitThisChange(int addNum = 1)
    {
        if (curExchangeType == COIN_TO_DOLLAR)
        {
            return addNum + CurExchangeDollarNum > ExchangeDollarLimit;
        }
        else if (curExchangeType == COIN_TO_DIAMOND)
        {
            return addNum + CurExchangeDiamondNum > ExchangeDiamondLimit;
        }
        // Unknown type ids count as over the limit.
        return true;
    }

    public void RefreshNeedCoinNum()
    {
        // Cost is the amount times the rate of the current type; an unknown type shows 0.
        int exchangeNum = CurExchangeNum;
        int needCoin = 0;
        if (curExchangeType == COIN_TO_DOLLAR)
        {
            needCoin = exchangeNum * CoinToDollar;
        }
        if (curExchangeType == COIN_TO_DIAMOND)
        {
            needCoin = exchangeNum * CoinToDiamond;
        }
        needCoinNumText.text = needCoin.ToString();
    }

    public void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();
        // MainUi's ShowEffect listener answers this event by showing the logo effect that was
        // hidden when this panel opened.
        EventDispatcher.Instance.InvokeEvent( EventNameList.EV_SHOW_MAIN_EFFECT , null );
    }

    public void RefreshCurMonney()
    {
        diamondNum.text = UserDataManager.Instance.Diamond.ToString();
        cashNum.text = UserDataManager.Instance.Dollar.ToString();
        coinNum.text = UserDataManager.Instance.Coin.ToString();
    }
    #endregion
}

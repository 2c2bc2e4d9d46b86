/*
 * Runs a prize wheel panel where a spin is paid either with dollars or by finishing a video ad.
 * The prize is drawn by weighted chance and credited before the wheel moves. Each frame, Update
 * turns the rotary object: it speeds up for a fixed time, starts slowing once the target is far
 * enough ahead, and stops within a small tolerance of the angle that puts the chosen item straight
 * above the wheel's centre. Stopping redraws the balances, opens a reward panel and counts toward
 * an interstitial ad. PlayerPrefs hold the ad cooldown, the daily ad-spin count and the spins
 * since the last interstitial.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine.UI;

public class RotaryPanel : MonoBehaviour
{
    /// <summary>
    /// Turned about its z axis by Update; its children named Item1, Item2 and so on are the prize
    /// slots.
    /// </summary>
    private GameObject rotary;//转盘
    private GameObject pointer;//指针
    private GameObject closeButton;//关闭按钮
    private GameObject dollarButton;//美金按钮
    private GameObject adButton;//广告按钮

    private Text diamondText;//所有的钱
    private Text cashText;
    private Text coinText;

    /// <summary>
    /// Seconds of pure acceleration before the braking check starts; speeds below are in degrees
    /// per second, since they feed Transform.Rotate.
    /// </summary>
    public float rotateMinTime;//在此之前匀加速转动
    /// <summary>
    /// Speed cap in degrees per second, reached by adding rotateSmooth every second.
    /// </summary>
    public float maxRotateSpeed;//到达该速度后保持匀速
    /// <summary>
    /// Floor speed while braking; the wheel creeps at this rate until it is within toTargetDiff of
    /// the target.
    /// </summary>
    public float minRotateSpeed;//快慢转动的分界线
    /// <summary>
    /// Acceleration in degrees per second per second.
    /// </summary>
    public float rotateSmooth;//转动的变化平滑度
    /// <summary>
    /// Deceleration in degrees per second per second, used only in the braking phase.
    /// </summary>
    public float rotateSlowSmooth;//减速平滑度

    /// <summary>
    /// Braking begins only when the target is at least this many degrees ahead in the turning
    /// direction, which gives the wheel room to slow down.
    /// </summary>
    public float slowSpeedAngle = 250;//减速角度

    /// <summary>
    /// Also the per-frame rotation rate; StopRotate sets it to zero.
    /// </summary>
    public float curRotateSpeed;//当前速度
    /// <summary>
    /// Seconds since the current spin began; StopRotate resets it.
    /// </summary>
    public float timer;//计时
    public bool startRotate;
    /// <summary>
    /// Wheel z angle in degrees, 0 to 360, that brings the chosen item to the top; GetItemByRate
    /// sets it.
    /// </summary>
    public float targetAngle;//最终能够指到的位置
    public bool startSlowSpeed;//开始减速

    /// <summary>
    /// Stop tolerance in degrees on either side of targetAngle, also checked across the 0/360 wrap.
    /// </summary>
    private float toTargetDiff = 2f;//到目标的误差

    /// <summary>
    /// Weights out of 1000, one per slot, where entry i maps to child Item(i+1); a draw above the
    /// sum of all weights picks nothing.
    /// </summary>
    public int[] itemRates;//物品出现的概率
    /// <summary>
    /// Dollar price of one spin; it is checked against the balance and deducted only when a prize
    /// was picked.
    /// </summary>
    public int needCashRotate;//消费多少转盘


    public Animation pointAnimation;//指针动画
    public Transform pointPos;//指针底部的物体
    /// <summary>
    /// World positions that the pointer base is compared against on every spinning frame to trigger
    /// the tick animation.
    /// </summary>
    public List<Transform> pointShakeList;//指针碰撞的位置
    /// <summary>
    /// Stays set after a spin ends, so the same point does not retrigger until another point has
    /// been reached.
    /// </summary>
    public GameObject lastShakePoint;//上一个抖动的点

    /// <summary>
    /// Half-width, in world units, of the square box around each shake point.
    /// </summary>
    public float shakePointOffset = 1f;//点击误差

    private const string NEXT_AD_ROTARY_TIME = "NEXT_AD_ROTARY_TIME";
    private const string AD_ROTARY_TIMES = "AD_ROTARY_TIMES";
    private const string ROLL_TIMES_AFTER_LAST_INSERT = "ROLL_TIMES_AFTER_LAST_INSERT";
    public int adRotaryLimit = 5; //一天内看视频转盘的上限
    public float adRotaryColdTime = 180f;//看视频转盘冷却时间
    /// <summary>
    /// Counted in finished spins, whether they were paid with dollars or an ad.
    /// </summary>
    public int rollTimesPlayInsert = 5;//转盘多少次后播放插屏

    public Text adLimitText;//广告转盘可看次数

    private GameObject rewardPanel;
    private Image rewardPanelSprite;
    private Text rewardPanelNum;//奖励panel的数量
    private GameObject rewardPanelSureButton;//奖励panel确认按钮

    /// <summary>
    /// Stored with DateTime.ToString and read back with Convert.ToDateTime, both in the invariant
    /// culture's format, so a change of language or region reads it back the same. An unset key
    /// reads as DateTime.MinValue, which means no cooldown.
    /// </summary>
    private DateTime NextAdTime
    {
        get
        {
            string timeStr = PlayerPrefs.GetString(NEXT_AD_ROTARY_TIME, string.Empty);
            if (timeStr == string.Empty)
            {
                return DateTime.MinValue;
            }
            else
            {
                return Convert.ToDateTime(timeStr, CultureInfo.InvariantCulture);
            }
        }
        set
        {
            PlayerPrefs.SetString(NEXT_AD_ROTARY_TIME, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The key is today's date followed by the constant, so each calendar day reads a fresh count
    /// starting at 0.
    /// </summary>
    public int CurDayAdRotaryTime //今天转盘的看广告转盘的次数
    {
        get
        {
            return PlayerPrefs.GetInt(System.DateTime.Now.Date + AD_ROTARY_TIMES, 0);
        }
        set
        {
            PlayerPrefs.SetInt(System.DateTime.Now.Date + AD_ROTARY_TIMES, value);
        }
    }

    /// <summary>
    /// Persists across sessions; CheckPlayInsertAd raises it and resets it only after an
    /// interstitial is shown.
    /// </summary>
    public int RollTimesAfterLastInsert//上一次插屏到当前转盘的次数
    {
        get
        {
            return PlayerPrefs.GetInt(ROLL_TIMES_AFTER_LAST_INSERT, 0);
        }

        set
        {
            PlayerPrefs.SetInt(ROLL_TIMES_AFTER_LAST_INSERT, value);
        }
    }

    /// <summary>
    /// 1-based slot of the last prize; it stays 0 until the first successful pick, which keeps the
    /// reward panel closed.
    /// </summary>
    private int curRewardIndex;//当前奖励所对应的序号
    private AudioSource audioSource;//音效播放器


    void Awake()
    {
        InitComponent();
    }

    /// <summary>
    /// userDataManager is assigned here, after Awake, so InitComponent must not use it; balances
    /// are drawn only after it is set.
    /// </summary>
    void Start()
    {
        userDataManager = UserDataManager.Instance;

        RefreshMonneyShow();
    }

    void Update()
    {
        // A finished ad only raises a flag, and the reward is acted on here in the next frame's
        // update.
        if (isFinishAd)
        {
            switch (curAdRewardType)
            {
                // Ad spins skip the dollar cost; the daily count and the button label are updated
                // right after the spin starts.
                case RotaryAdReward.ROTARY:
                    //开始转动
                    TalkingDataTools.Instance.TkEvent("TK_PLAY_ROTARY", "AD");
                    StartRotate();
                    CurDayAdRotaryTime++;
                    RefreshAdRotaryText();
                    break;
                case RotaryAdReward.DOUBLE_REWARD:
                    break;
            }
            // Cleared so that one completed ad yields one spin.
            isFinishAd = false;
        }
        if (startRotate)
        {
            // Ticks are checked on every spinning frame, in both the accelerating and braking
            // phases.
            CheckPointShake();

            timer += Time.deltaTime;
            // Phase two: after rotateMinTime the wheel keeps its speed logic and also watches for
            // the braking point.
            if (timer >= rotateMinTime)
            {
                // eulerAngles.z is already in 0 to 360; diff is the signed gap between the current
                // and target angles.
                float angle = rotary.transform.eulerAngles.z % 360;
                //角度差
                float diff = angle - targetAngle;
                if (!startSlowSpeed)
                {
                    // The wheel is past the target, so the forward distance wraps through 360.
                    // Example: angle 100 and target 30 give 360 - 100 + 30 = 290, which is at
                    // least 250, so braking starts.
                    if (diff > 0)
                    {
                        if ((360 - angle + targetAngle) >= slowSpeedAngle)
                        {
                            //开始慢转动
                            startSlowSpeed = true;

                            Debug.LogError("curangle:" + angle);
                            Debug.LogError("targetAngle:" + targetAngle);
                            // Braking can begin with the wheel just past the target inside the
                            // tolerance (angle 31, target 30, which is 359 degrees ahead). The 4.1
                            // degree nudge moves it out of the stop window so it does not halt on
                            // this frame and instead brakes over nearly a full lap.
                            if (Mathf.Abs(diff) <= toTargetDiff || 360 - Mathf.Abs(diff) <= toTargetDiff)
                            {
                                rotary.transform.Rotate(new Vector3(0f, 0f, 2 * toTargetDiff + 0.1f));
                                angle = rotary.transform.eulerAngles.z % 360;
                                //角度差
                                diff = angle - targetAngle;
                            }
                        }
                    }
                    else
                    {
                        // The wheel is behind the target, so the forward distance is target minus
                        // angle. Example: angle 10 and target 300 give 290, so braking starts.
                        if (Mathf.Abs(diff) >= slowSpeedAngle)
                        {
                            //开始慢转动
                            startSlowSpeed = true;

                            Debug.LogError("curangle:" + angle);
                            Debug.LogError("targetAngle:" + targetAngle);
                            // Here the stop window can only be met across the wrap: angle 0.5 and
                            // target 359.5 give a diff of -359, and 360 - 359 = 1. The same 4.1
                            // degree nudge then moves the gap to 5.1.
                            if (Mathf.Abs(diff) <= toTargetDiff || 360 - Mathf.Abs(diff) <= toTargetDiff)
                            {

                                rotary.transform.Rotate(new Vector3(0f, 0f, 2 * toTargetDiff + 0.1f));
                                angle = rotary.transform.eulerAngles.z % 360;
                                //角度差
                                diff = angle - targetAngle;
                            }
                        }
                    }

                }

                if (startSlowSpeed)
                {
                    // The second test catches the wrap: angle 359 and target 1 give |diff| 358,
                    // and 360 - 358 = 2, which is within tolerance.
                    if (Mathf.Abs(diff) <= toTargetDiff || 360 - Mathf.Abs(diff) <= toTargetDiff)
                    {
                        //对刷新转盘界面的钱数量
                        RefreshMonneyShow();

                        //起来速度重置
                        StopRotate();
                        // The prize was credited when the spin started, so only the display
                        // changes now; StopRotate has already zeroed the speed, which makes the
                        // Rotate call below turn the wheel by nothing on this frame.
                        OpenAndRefreshRewardPanel();

                        audioSource.Stop();

                        // Each finished spin counts toward the interstitial.
                        CheckPlayInsertAd();
                    }
                    else
                    {
                        // Speed falls by rotateSlowSmooth per second but never below
                        // minRotateSpeed, so the wheel keeps moving until it reaches the target.
                        if (curRotateSpeed > minRotateSpeed)
                        {
                            curRotateSpeed -= Time.deltaTime * rotateSlowSmooth;
                        }
                        else
                        {
                            curRotateSpeed = minRotateSpeed;
                        }

                    }
                }
                else
                {
                    // Until braking starts, the wheel keeps accelerating up to maxRotateSpeed.
                    curRotateSpeed += Time.deltaTime * rotateSmooth;

                    curRotateSpeed = curRotateSpeed > maxRotateSpeed ? maxRotateSpeed : curRotateSpeed;
                }

                rotary.transform.Rotate(new Vector3(0f, 0f, curRotateSpeed * Time.deltaTime));


            }
            else
            {
                // Phase one: the wheel only accelerates until rotateMinTime seconds have passed;
                // no braking or stop check runs yet.
                if (curRotateSpeed < maxRotateSpeed)
                {
                    curRotateSpeed += Time.deltaTime * rotateSmooth;
                }
                else
                {
                    curRotateSpeed = maxRotateSpeed;
                }

                rotary.transform.Rotate(new Vector3(0f, 0f, curRotateSpeed * Time.deltaTime));
            }


        }

    }

    /// <summary>
    /// Set before a video ad is shown so that Update knows what to grant when isFinishAd is raised.
    /// </summary>
    public RotaryAdReward curAdRewardType;

    private UserDataManager userDataManager;//用户数据管理器

    /// <summary>
    /// Raised by FinishShowVedioAd and consumed once by Update.
    /// </summary>
    public bool isFinishAd = false;


    /// <summary>
    /// Children are found by fixed paths, so a renamed child makes Find return null and the next
    /// call on it throw.
    /// </summary>
    private void InitComponent()
    {
        rotary = transform.Find("rotary").gameObject;
        pointer = transform.Find("pointer").gameObject;

        dollarButton = transform.Find("DollarButton").gameObject;
        UIEventListener.Get(dollarButton).onClick = ClickDollarRotary;

        closeButton = transform.Find("CloseButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;

        adButton = transform.Find("AdButton").gameObject;
        UIEventListener.Get(adButton).onClick = ClickAdButton;

        diamondText = transform.Find("Diamond/diamondText").GetComponent<Text>();
        cashText = transform.Find("Cash/cashText").GetComponent<Text>();
        coinText = transform.Find("Coin/coinText").GetComponent<Text>();

        pointAnimation = transform.Find("pointer/zhizheng").GetComponent<Animation>();
        pointPos = transform.Find("pointer/zhizhenpos").transform;

        adLimitText = adButton.transform.Find("times").GetComponent<Text>();
        // Reads adRotaryLimit and today's count so the label is correct before the first ad spin.
        RefreshAdRotaryText();

        rewardPanel = transform.Find("towLevelPanel").gameObject;
        // The reward panel is switched on while its parts are looked up and its OK button is
        // wired, then hidden until a spin ends.
        rewardPanel.SetActive(true);
        rewardPanelSprite = rewardPanel.transform.Find("canvas/rewardImage").GetComponent<Image>();
        rewardPanelNum = rewardPanel.transform.Find("canvas/rewardNum").GetComponent<Text>();
        rewardPanelSureButton = rewardPanel.transform.Find("canvas/okButton").gameObject;
        UIEventListener.Get(rewardPanelSureButton).onClick = (obj) =>
        {
            rewardPanel.SetActive(false);
        };
        rewardPanel.SetActive(false);

        audioSource = GetComponent<AudioSource>();
        // Muted according to the saved voice setting and registered with the audio manager;
        // OnDestroy unregisters it.
        audioSource.mute = UserDataManager.Instance.IsCloseVoice;
        AudioManager.Instance.AddSource(audioSource);
    }

    /// <summary>
    /// 重置计时器
    /// </summary>
    void ResetTimer()
    {
        timer = 0;
    }

    /// <summary>
    /// 开始转动
    /// </summary>
    void StartRotate(bool isDollar = false)
    {
        // The prize is drawn and credited first; when nothing is picked, no cost is taken and the
        // wheel stays still.
        if (GetItemByRate())
        {
            if (isDollar)//如果是钱转动的 扣钱
            {
                // The cost applies only to dollar spins; ad spins pass false.
                userDataManager.ChangeDollar(-needCashRotate);
                TalkingDataTools.Instance.TkUseVirtualMonney("转盘", 1, needCashRotate);
            }

            startRotate = true;
            audioSource.Play();
        }

    }

    /// <summary>
    /// 停止一切动画
    /// </summary>
    void StopRotate()
    {
        // Clearing startSlowSpeed and the timer makes the next spin start again in the
        // accelerating phase.
        startRotate = false;
        startSlowSpeed = false;
        curRotateSpeed = 0;
        ResetTimer();
    }

    /// <summary>
    /// 获取落点指针所到的角度
    /// </summary>
    /// <param name="localPos">转盘坐标系坐标o</param>
    public float GetRotateAngle(Vector3 localPos)
    {
        // Clockwise angle from the wheel's local up axis to the item, in 0 to 360. Example: (1,0)
        // gives 90, (0,-1) gives 180 and (-1,0) gives 270. A wheel z rotation equal to this angle,
        // which turns counterclockwise, brings the item to the top.
        float angle = 0;
        if (localPos.x >= 0)
        {
            angle = Vector3.Angle(Vector3.up, localPos);
        }
        else
        {
            angle = 360 - Vector3.Angle(Vector3.up, localPos);
        }
        return angle;
    }

    public bool GetItemByRate()
    {
        // Range with int arguments excludes the upper bound, so the draw is 1 to 1000.
        int randVale = UnityEngine.Random.Range(1, 1001);

        int tempCount = 0;

        int targetIndex = -1;
        // Walks the running sum of the weights. Example: weights 100, 0, 300 and a draw of 250:
        // 100 is too low, the 0 entry is skipped, and 400 covers the draw, so index 2 and child
        // Item3 are chosen.
        for (int i = 0; i < itemRates.Length; i++)
        {
            if (itemRates[i] == 0)
            {
                continue;
            }
            else
            {
                tempCount += itemRates[i];
                if (randVale <= tempCount)
                {
                    targetIndex = i;
                    break;

                }
            }
        }
        if (targetIndex >= 0)
        {
            // Child names are 1-based, so index 0 maps to Item1.
            Transform item = transform.Find("rotary/Item" + (targetIndex + 1));
            targetAngle = GetRotateAngle(item.localPosition);
            // The prize is granted here, before any rotation; a slot with no case in GetReward
            // returns false and the spin is not started.
            if (GetReward(targetIndex + 1))
            {
                curRewardIndex = targetIndex + 1;
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return false;
        }

    }

    //按照不同的序号给予奖励
    public bool GetReward(int index)
    {
        // Slots 1 to 8 are tied to children Item1 to Item8 and to the labels in
        // OpenAndRefreshRewardPanel, so changing an amount here needs the matching label changed
        // there.
        switch (index)
        {
            case 1:
                userDataManager.ChangeDollar(50);
                TalkingDataTools.Instance.TkGetVirtualMonney(50, "转盘奖励");
                return true;
            case 2:
                userDataManager.ChangeCoin(5000);
                return true;
            case 3:
                userDataManager.ChangeDiamond(100);
                return true;
            case 4:
                userDataManager.ChangeDiamond(500);
                return true;
            case 5:
                userDataManager.ChangeDollar(150);
                TalkingDataTools.Instance.TkGetVirtualMonney(150, "转盘奖励");
                return true;
            case 6:
                userDataManager.ChangeCoin(2000);
                return true;
            case 7:
                userDataManager.ChangeDollar(500);
                TalkingDataTools.Instance.TkGetVirtualMonney(500, "转盘奖励");
                return true;
            case 8:
                userDataManager.ChangeDiamond(100);
                return true;
            default:
                return false;
        }
    }

    //点击美金转盘
    public void ClickDollarRotary(GameObject obj)
    {
        // Prevents a second spin, which would overwrite targetAngle and curRewardIndex mid-spin.
        if (startRotate)//正在转动的时候不能在点击
        {
            return;
        }

        //钱不够不能转动
        if (userDataManager.Dollar < needCashRotate)
        {
            return;
        }
        else
        {
            // Reached only when the balance covers needCashRotate; an equal balance is enough and
            // ends at zero.
            TalkingDataTools.Instance.TkEvent("TK_PLAY_ROTARY", "CASH");
            StartRotate(true);
        }
    }

    public void CloseThis(GameObject obj)
    {
        // Closing is ignored while the wheel turns, so a spin always finishes and shows its reward
        // here.
        if (!startRotate)
        {
            UIManager.Instance.PopUi();

            EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT, null);
        }
    }

    public void ClickAdButton(GameObject obj)
    {
        if (startRotate)
        {
            return;
        }
        else if (!CanAdRotary())
        {
            //今天次数用完了
            return;
        }
        else
        {
            // The daily limit is checked before the ad plays; the count rises only after the ad
            // completes, in Update.
            curAdRewardType = RotaryAdReward.ROTARY;
            AdsManager.Instance.ShowVedioAd();
        }
    }

    public enum RotaryAdReward
    {
        ROTARY, DOUBLE_REWARD
    }
    /// <summary>
    /// 刷新界面上的钱
    /// </summary>
    public void RefreshMonneyShow()
    {
        // Balances are read fresh from userDataManager, which requires Start to have run.
        diamondText.text = userDataManager.Diamond + "";
        coinText.text = userDataManager.Coin + "";
        cashText.text = userDataManager.Dollar + "";
    }

    /// <summary>
    /// 检查指针到达了哪一点
    /// </summary>
    public void CheckPointShake()
    {
        // Every shake point is tested each frame; a point plays the animation only if it differs
        // from the last one, so passing a point plays it once.
        for (int i = 0; i < pointShakeList.Count; i++)
        {
            Transform point = pointShakeList[i];

            if (Mathf.Abs(pointPos.position.x - point.position.x) <= shakePointOffset)
            {
                if (Mathf.Abs(pointPos.position.y - point.position.y) <= shakePointOffset)
                {
                    if (lastShakePoint != point.gameObject)
                    {
                        pointAnimation.Play("zhizheng");
                        lastShakePoint = point.gameObject;
                    }

                }
            }
        }
    }

    public void TimingAdRotary()
    {
        // Remaining cooldown; an unset NextAdTime is MinValue, so the span is negative and the
        // elapsed branch runs.
        TimeSpan time = NextAdTime - DateTime.Now;
        if (time.TotalSeconds <= 0)
        {
            //过时间了
            FinishTimingAd();
        }
        else
        {
            String str = TimeTools.GetMinuteStrByTs(time);
        }
    }

    /// <summary>
    /// 是否在冷却中
    /// </summary>
    public bool IsAdTiming()
    {
        // True only while NextAdTime lies in the future.
        return (NextAdTime - DateTime.Now).TotalSeconds > 0;
    }

    public void FinishShowVedioAd()
    {
        isFinishAd = true;
    }

    /// <summary>
    /// 广告转盘冷却开始
    /// </summary>
    public void StartTimingAd()
    {
        // Example: with adRotaryColdTime 180, the next ad spin is allowed three minutes from now.
        NextAdTime = DateTime.Now.AddSeconds(adRotaryColdTime);
    }

    public void FinishTimingAd()
    {
    }

    public void OpenAndRefreshRewardPanel()
    {
        // Keeps the panel closed until a prize has been picked at least once.
        if (curRewardIndex <= 0)
        {
            return;
        }
        rewardPanelNum.transform.localScale = Vector3.one;
        // Each case shows the sprite and amount for the same slot in GetReward.
        switch (curRewardIndex)
        {
            case 1:
                rewardPanelSprite.sprite= AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCash");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 50";
                break;
            case 2:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCoin");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 5000";
                break;
            case 3:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryDiamond");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 100";
                break;
            case 4:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryDiamond");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 500";
                break;
            case 5:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCash");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 150";
                break;
            case 6:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCoin");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 2000";
                break;
            case 7:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCash");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 500";
                break;
            case 8:
                rewardPanelSprite.sprite = AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryDiamond");
                rewardPanelSprite.SetNativeSize();
                rewardPanelNum.text = "+ 100";
                break;
            default:
                break;
        }


        // Opened after every stop once a prize has been picked; its OK button only hides it again.
        rewardPanel.SetActive(true);
        Util.PlayVoice("handClap");
    }

    private void OnDestroy()
    {
        AudioManager.Instance.RemoveAudioSource(audioSource);
    }

    public void CheckPlayInsertAd()
    {
        // Example: with rollTimesPlayInsert 5, the fifth finished spin tries an interstitial. If
        // ShowInsertAd returns false the counter is not reset, so every later spin tries again.
        RollTimesAfterLastInsert++;
        if(RollTimesAfterLastInsert>= rollTimesPlayInsert)
        {
            if(AdsManager.Instance.ShowInsertAd())
            {
                TalkingDataTools.Instance.TkEvent("TK_PLAY_INSERT_AD", "Rotary");
                RollTimesAfterLastInsert = 0;
            }
        }
    }

    public void OnClickDoubleReward(GameObject obj)
    {
        curAdRewardType = RotaryAdReward.DOUBLE_REWARD;
        AdsManager.Instance.ShowVedioAd();
    }

    public void RefreshAdRotaryText()
    {
        // Example: a limit of 5 with 7 views today gives -2, which is clamped to 0 and shown as
        // 0/5.
        int totalTimes = this.adRotaryLimit;
        int watchTiems = this.CurDayAdRotaryTime;
        int restTimes = totalTimes - watchTiems;
        int trueRestTimes = restTimes < 0 ? 0 : restTimes;
        adLimitText.text = trueRestTimes + "/" +totalTimes +" days";
    }

    public bool CanAdRotary()
    {
        // Example: a limit of 5 allows an ad spin while today's count is 0 to 4.
        return adRotaryLimit > CurDayAdRotaryTime;
    }
}

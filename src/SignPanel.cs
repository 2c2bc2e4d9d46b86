/*
 * Fills a sign-in reward panel. Awake loads the reward list from its data object, and Start hands
 * entry i to child rewardItem(i+1) under Bg/rewardRoot. The close button pops the panel and raises
 * the main-effect event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignPanel : MonoBehaviour
{
    private AllTypeObject allObjectData;
    private SignRewardObject signRewardObject;
    private List<SignRewardData> signRewardDataList;
    private GameObject rewardUIRoot;
    private GameObject closeButton;

    void Awake()
    {
        InitComponent();
    }

    void Start()
    {
        // Runs after Awake, so signRewardDataList is already loaded.
        InitRewardUi();
    }

    private void InitComponent()
    {
        allObjectData = ScriptObjectManager.Instance.GetScriptObjectByName("AllTypeObject") as AllTypeObject;
        signRewardObject= ScriptObjectManager.Instance.GetScriptObjectByName("SignRewardObject") as SignRewardObject;
        signRewardDataList = signRewardObject.GetRewardDataList();
        rewardUIRoot = transform.Find("Bg/rewardRoot").gameObject;
        closeButton = transform.Find("Bg/closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
    }

    /// <summary>
    /// 初始化奖励UI
    /// </summary>
    private void InitRewardUi()
    {
        for(int i = 0; i < signRewardDataList.Count; i++)
        {
            // The list order decides placement; each entry needs a matching child, or Find returns
            // null and GetComponent throws.
            SignUiItem signUiItem = rewardUIRoot.transform.Find("rewardItem" + (i + 1)).GetComponent<SignUiItem>();
            signUiItem.RefreshUi(signRewardDataList[i]);
        }
    }

    public void CloseThis(GameObject obj)
    {
        // Pops this UI, then raises the main-effect event for listeners.
        UIManager.Instance.PopUi();

        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT, null);
    }

}

/*
 * Builds the leaderboard: rank entries come from a RankListObject asset and the player is merged
 * into them by Dollar amount. Each row is a RankUiItem prefab instance under the scroll view
 * content, numbered from 1 in display order. Closing pops the panel and fires EV_SHOW_MAIN_EFFECT
 * for the main screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
// ReSharper disable All

public class RankPanel : MonoBehaviour
{
    #region private var
    private GameObject closeButton;
    private Transform rankUIRoot;
    private List<RankList> rankDataList;
    private RankList playerData;
    #endregion

    #region function
    private void Awake()
    {
        InitComponent();
    }

    private void Start()
    {
        InitRankListData();
        InitUi();
    }

    private void InitComponent()
    {
        closeButton = transform.Find("CloseButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
        rankUIRoot = transform.Find("Scroll View/Viewport/Content").transform;
        // The player's row uses the stored user name, with the Dollar balance read at Awake as its
        // score.
        playerData = new RankList();
        playerData._name = UserDataManager.Instance.UserName;
        playerData.score = UserDataManager.Instance.Dollar;
    }

    private void InitRankListData()
    {
        RankListObject rankListObject = ScriptObjectManager.Instance.GetScriptObjectByName("RankListObject") as RankListObject;
        rankDataList =  rankListObject.GetRankList();
    }

    public void InitUi()
    {
        int rankDataNum = rankDataList.Count;
        int curPos = 0;
        // The player qualifies with a score at least equal to the last entry's; this read needs at
        // least one entry in the list.
        bool isPlayerInRankList = playerData.score >= rankDataList[rankDataNum - 1].score;
        bool isInsertedPlayer = false;
        //开始插入玩家数据
        for (int i = 0; i < rankDataNum; ++i)
        {
            bool haveInstantiat = false;
            // The player goes in before the first entry whose score is at most the player's, so
            // ahead of ties. The row count stays rankDataNum, so an insert pushes the last entry
            // out. Example: scores 100, 80, 50 and a player with 80 give rows 100, player, 80.
            if (isPlayerInRankList && !isInsertedPlayer && playerData.score >= rankDataList[curPos].score)
            {
                InstantiatRankUi(playerData, i + 1);
                haveInstantiat = true;
                isInsertedPlayer = true;
            }
            if (!haveInstantiat)
            {
                InstantiatRankUi(rankDataList[curPos], i + 1);
                curPos++;
            }
        }
    }

    private void InstantiatRankUi(RankList rankData, int rankNum)
    {
        GameObject rankUI = Util.GetObjectByPath("Prefabs/RankUiItem");
        // Instantiate runs RankUIItem's Awake when the prefab is active, so its Text references
        // are found before InitUI.
        RankUIItem rankUiItem = Instantiate(rankUI, rankUIRoot).GetComponent<RankUIItem>();
        rankUiItem.InitUI(rankData, rankNum);
    }

    public void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();
        EventDispatcher.Instance.InvokeEvent( EventNameList.EV_SHOW_MAIN_EFFECT , null );
    }
    #endregion
}

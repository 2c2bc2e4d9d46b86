/*
 * Fills one leaderboard row from a RankList entry and its rank number, finding its child Text
 * objects by name once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable All

public class RankUIItem : MonoBehaviour
{
    #region private var
    private GameObject normalRankNum;
    private Text normalRankText;
    private Text idText;
    private Text dollarText;
    #endregion

    #region function
    private void Awake()
    {
        InitComponent();
    }

    public void InitComponent()
    {
        normalRankNum = transform.Find("normalRnakNum").gameObject;
        normalRankText = normalRankNum.transform.Find("rankNum").GetComponent<Text>();
        idText = transform.Find("IDText").GetComponent<Text>();
        dollarText = transform.Find("dollarNum").GetComponent<Text>();
    }

    public void InitUI(RankList rankData,int rankNum)
    {
        // Non-positive ranks return early and leave the row as instantiated.
        if(rankNum <= 0)
        {
            return;
        }
        // Ranks 1 to 3 turn on a child named rankNum plus the number; higher ranks show the number
        // in the normal label instead.
        if (rankNum <= 3)//特殊玩家名次
        {
            transform.Find("rankNum"+rankNum).gameObject.SetActive(true);
        }
        else//普通玩家名次
        {
            normalRankNum.SetActive(true);
            normalRankText.text = rankNum.ToString();
        }
        idText.text = rankData._name;
        // The score is shown after a colon prefix.
        dollarText.text = ": "+rankData.score;
    }
    #endregion
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reward of one check-in day: id is the day (1 to 7), rewardId an ObjectDatas id.
/// </summary>
[Serializable]
public class SignRewardData
{
    public int id;
    public int rewardId;
    public int rewardNum;
}

/// <summary>
/// The seven check-in days' rewards, read from ScriptObjects/SignRewardObject.
/// </summary>
public class SignRewardObject : ScriptableObject
{
    public List<SignRewardData> rewardDataList;

    public List<SignRewardData> GetRewardDataList()
    {
        return rewardDataList;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class RankList
{
    public string _name;
    public int score;
}

/// <summary>
/// The rank list's entries, read from ScriptObjects/RankListObject.
/// </summary>
public class RankListObject : ScriptableObject
{
    public List<RankList> rankList;

    /// <summary>
    /// The entries, highest score first.
    /// </summary>
    public List<RankList> GetRankList()
    {
        return rankList.OrderByDescending(rank => rank.score).ToList();
    }
}

/*
 * Gives trails the shop's shared unlock and selection logic under keys of their own, so a trail
 * and a skin with the same id don't share a PlayerPrefs entry; every public method hands over to
 * the base class's members.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TrailData : ShopItemData
{
    /// <summary>
    /// The trail's prefab, loaded from Resources.
    /// </summary>
    public string prefabPath;
}

/// <summary>
/// The ball's trails, read from ScriptObjects/TrailDataObject.
/// </summary>
public class TrailDataObject : ShopDataObject<TrailData>
{
    private const string TRAIL_UNLOCK = "TRAIL_UNLOCK";
    private const string CUR_SELECT_TRAIL = "CUR_SELECT_TRAIL";

    /// <summary>
    /// With no selection stored, the first trail in the list is the current one.
    /// </summary>
    protected override string UnlockKey { get { return TRAIL_UNLOCK; } }
    protected override string SelectKey { get { return CUR_SELECT_TRAIL; } }

    public List<TrailData> GetTrailDataList() { return dataList; }
    public TrailData GetTrailDataById(int id) { return GetDataById(id); }
    public bool IsTrailUnlocked(int id) { return IsUnlocked(id); }
    public void SetTrailUnlockSta(int id, bool isUnlock) { SetUnlockSta(id, isUnlock); }
    public int GetCurSelectTrailId() { return GetCurSelectId(); }
    public void SelectTrail(int id) { Select(id); }
    public TrailData GetCurSelectTrail() { return GetDataById(GetCurSelectId()); }
}

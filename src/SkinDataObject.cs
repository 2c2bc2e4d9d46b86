/*
 * Puts skins on the shop's shared unlock and selection logic; the public methods only forward to
 * the base class's members, with the two keys below keeping skin entries apart in PlayerPrefs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkinData : ShopItemData
{
    /// <summary>
    /// The ball's material, loaded from Resources.
    /// </summary>
    public string materialPath;
}

/// <summary>
/// The ball's skins, read from ScriptObjects/SkinDataObject.
/// </summary>
public class SkinDataObject : ShopDataObject<SkinData>
{
    private const string SKIN_UNLOCK = "SKIN_UNLOCK";
    private const string CUR_SELECT_SKIN = "CUR_SELECT_SKIN";

    /// <summary>
    /// Skin id 3's unlock is stored under SKIN_UNLOCK3; the list's first skin counts as unlocked
    /// whatever is stored.
    /// </summary>
    protected override string UnlockKey { get { return SKIN_UNLOCK; } }
    protected override string SelectKey { get { return CUR_SELECT_SKIN; } }

    public List<SkinData> GetSkinDataList() { return dataList; }
    public SkinData GetSkinDataById(int id) { return GetDataById(id); }
    public bool IsSkinUnlocked(int id) { return IsUnlocked(id); }
    public void SetSkinUnlockSta(int id, bool isUnlock) { SetUnlockSta(id, isUnlock); }
    public int GetCurSelectSkinId() { return GetCurSelectId(); }
    public void SelectSkin(int id) { Select(id); }
    public SkinData GetCurSelectSkin() { return GetDataById(GetCurSelectId()); }
}

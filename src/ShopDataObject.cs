using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a skin and a trail share: how it is got (getType 1 coins, 2 diamonds, 3 video, 4
/// check-in), its price and its icon.
/// </summary>
[Serializable]
public class ShopItemData
{
    public int id;
    public string atlasName;
    public string spriteName;
    public int getType;
    public int price;
}

/// <summary>
/// The shop's items of one kind. Unlocks and the selection are kept in PlayerPrefs; the list's
/// first item is the default, owned and worn until another is selected.
/// </summary>
public abstract class ShopDataObject<T> : ScriptableObject where T : ShopItemData
{
    public List<T> dataList;

    /// <summary>
    /// The PlayerPrefs keys: the unlock one takes the item's id after it.
    /// </summary>
    protected abstract string UnlockKey { get; }
    protected abstract string SelectKey { get; }

    protected T GetDataById(int id)
    {
        return dataList.Find(data => data.id == id);
    }

    protected bool IsUnlocked(int id)
    {
        return id == dataList[0].id || PlayerPrefs.GetInt(UnlockKey + id, 0) == 1;
    }

    protected void SetUnlockSta(int id, bool isUnlock)
    {
        PlayerPrefs.SetInt(UnlockKey + id, isUnlock ? 1 : 0);
    }

    protected int GetCurSelectId()
    {
        return PlayerPrefs.GetInt(SelectKey, dataList[0].id);
    }

    protected void Select(int id)
    {
        PlayerPrefs.SetInt(SelectKey, id);
    }
}

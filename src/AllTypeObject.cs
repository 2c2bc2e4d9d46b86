using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One thing that can be given: itemType 1 coin, 2 diamond, 3 dollar, 4 trail (itemId a trail's
/// id), 5 skin (itemId a skin's id).
/// </summary>
[Serializable]
public class ObjectDatas
{
    public int id;
    public int itemType;
    public int itemId;
}

/// <summary>
/// Every thing that can be given, read from ScriptObjects/AllTypeObject.
/// </summary>
public class AllTypeObject : ScriptableObject
{
    public List<ObjectDatas> objectDataList;

    public ObjectDatas GetObjectDataById(int id)
    {
        return objectDataList.Find(data => data.id == id);
    }
}

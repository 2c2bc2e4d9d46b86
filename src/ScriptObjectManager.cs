/*
 * Turns a class name into a filled ScriptableObject: the first request creates an instance of that
 * class and fills its fields from the JSON text asset of the same name; later requests get the
 * cached instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton that reads each ScriptableObject once from its data file,
/// Resources/ScriptObjects/&lt;class name&gt;, and caches it.
/// </summary>
public class ScriptObjectManager
{
    private static ScriptObjectManager instance;

    private Dictionary<string, ScriptableObject> objectDic = new Dictionary<string, ScriptableObject>();

    private ScriptObjectManager() { }

    public static ScriptObjectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ScriptObjectManager();
            }
            return instance;
        }
    }

    public ScriptableObject GetScriptObjectByName(string name)
    {
        ScriptableObject scriptObject;
        if (!objectDic.TryGetValue(name, out scriptObject))
        {
            TextAsset data = Resources.Load<TextAsset>("ScriptObjects/" + name);
            // The name must be the ScriptableObject class's own name, as CreateInstance finds the
            // type by it.
            scriptObject = ScriptableObject.CreateInstance(name);
            JsonUtility.FromJsonOverwrite(data.text, scriptObject);
            objectDic.Add(name, scriptObject);
        }
        return scriptObject;
    }
}

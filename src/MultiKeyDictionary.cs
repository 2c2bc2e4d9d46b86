/*
 * Nests one dictionary per outer key, so each value is found by two keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading an unknown key adds and returns an empty inner dictionary, so this getter never
    /// returns null but does grow the outer map.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> result;
            this.TryGetValue(key, out result);
            return result;
        }
    }
    /// <summary>
    /// Checks both keys without adding any entry.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> result;
        this.TryGetValue(key1, out result);
        if (result == null) return false;
        return result.ContainsKey(key2);
    }
}

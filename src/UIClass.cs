using UnityEngine;

/// <summary>
/// One open panel on UIManager's stack.
/// </summary>
public class UIClass
{
    public UIType type;
    public GameObject obj;
}

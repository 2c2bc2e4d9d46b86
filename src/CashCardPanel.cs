/*
 * Shows the player's dollars and closes on its button, popping the top panel and asking the main
 * menu for its effect again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cash card panel: shows the player's dollars.
/// </summary>
public class CashCardPanel : MonoBehaviour
{
    private Text cashNum;
    private GameObject closeButton;

    private void Awake()
    {
        cashNum = transform.Find("Cash/Text").GetComponent<Text>();
        // Read once, so it stays as it was when the panel opened.
        cashNum.text = UserDataManager.Instance.Dollar.ToString();
        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
    }

    public void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT, null);
    }
}

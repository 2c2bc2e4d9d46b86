using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that hands the game's analytics to the TalkingData SDK.
/// </summary>
public class TalkingDataTools
{
    private static TalkingDataTools instance;

    private TalkingDataTools() { }

    public static TalkingDataTools Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TalkingDataTools();
            }
            return instance;
        }
    }

    public void TkEvent(string eventId, string label)
    {
        TalkingDataGA.OnEvent(eventId, new Dictionary<string, object> { { "label", label } });
    }

    /// <summary>
    /// Dollars the player got, and why.
    /// </summary>
    public void TkGetVirtualMonney(int amount, string reason)
    {
        TDGAVirtualCurrency.OnReward(amount, reason);
    }

    /// <summary>
    /// Dollars the player spent: number of item at price each.
    /// </summary>
    public void TkUseVirtualMonney(string item, int number, int price)
    {
        TDGAItem.OnPurchase(item, number, price);
    }
}

// Stand-in for the TalkingData game analytics SDK (not TalkingData's code), with only the calls
// that TalkingDataTools makes: each is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("[analytics] event " + actionId + " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        Debug.Log("[analytics] reward " + virtualCurrencyAmount + " for " + reason);
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Debug.Log("[analytics] purchase " + itemNumber + " x " + item + " at " + priceInVirtualCurrency);
    }
}

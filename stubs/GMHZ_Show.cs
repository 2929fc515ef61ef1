// Stand-in for the GMHZ ad plugin, not the plugin itself: there is no ad network here. A rewarded ad
// is over at once, watched to the end unless CloseNextAdEarly is set; an interstitial is only logged.
using System;
using UnityEngine;

public class GMHZ_Show
{
    /// <summary>
    /// Whether a rewarded ad is ready; a test may set it false.
    /// </summary>
    public static bool IncentivizedAvailable = true;

    /// <summary>
    /// The next rewarded ad is closed before its end; set by the start's command and by tests.
    /// </summary>
    public static bool CloseNextAdEarly;

    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;

    public static GMHZ_Show Instance { get; } = new GMHZ_Show();

    public void ShowIncentivized()
    {
        bool closedEarly = CloseNextAdEarly;
        CloseNextAdEarly = false;
        Debug.Log(closedEarly ? "Rewarded ad closed early" : "Rewarded ad watched to the end");
        if (closedEarly)
        {
            IncentivizedIncomplited?.Invoke();
        }
        else
        {
            IncentivizedComplited?.Invoke();
        }
    }

    public void ShowNow()
    {
        Debug.Log("Interstitial ad shown");
    }
}

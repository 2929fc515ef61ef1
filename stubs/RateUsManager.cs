// Stand-in for the AppAdvisory rating plugin, not the plugin itself: no store to rate in here, so the
// prompt is only logged.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage()
        {
            Debug.Log("Rate us prompt shown");
        }
    }
}

// Stand-in for the Heyzap ads SDK: a fetch makes the ad ready; Show prints what was shown, and a
// second later the ad closes, telling the display listener what a finished ad tells it.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool ready;
        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
        public static void Fetch() => ready = true;
        public static bool IsAvailable() => ready;

        public static void Show()
        {
            if (!ready) return;
            ready = false;
            Debug.Log("Ad shown: Heyzap rewarded video");
            listener?.Invoke("show", "");
            Engine.After(1, () =>
            {
                listener?.Invoke("incentivized_result_complete", "");
                listener?.Invoke("hide", "");
            });
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
        public static bool IsAvailable() => true;

        public static void Show()
        {
            Debug.Log("Ad shown: Heyzap interstitial");
            listener?.Invoke("show", "");
            Engine.After(1, () => listener?.Invoke("hide", ""));
        }
    }
}

// Stand-in for the Audience Network interstitial: a load makes the ad ready; Show prints what was
// shown, and a second later the ad closes as a person closing it would. The callback delegates
// are the SDK's own, in src.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        bool loaded;
        public FBInterstitialAdBridgeCallback interstitialAdDidLoad, interstitialAdWillLogImpression, interstitialAdDidClick, interstitialAdDidClose;
        public FBInterstitialAdBridgeErrorCallback interstitialAdDidFailWithError;
        public InterstitialAd(string placementId) { }
        public void Register(GameObject gameObject) { }
        public void LoadAd() { loaded = true; interstitialAdDidLoad?.Invoke(); }
        public bool IsValid() => loaded;
        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("Ad shown: Audience Network interstitial");
            interstitialAdWillLogImpression?.Invoke();
            Engine.After(1, () => interstitialAdDidClose?.Invoke());
            return true;
        }
        public void Dispose() => loaded = false;
    }
}

// Stand-in for the parts of the Google Mobile Ads SDK that src lacks: a load makes the ad ready;
// Show prints what was shown, and a second later the ad closes as a person closing it would,
// raising the events a finished ad raises (a rewarded video reports its reward, then closes); the
// banner prints when it shows and hides.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad shown: AdMob interstitial");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.After(1, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad shown: AdMob rewarded video");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.After(1, () =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool shown;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() { if (!shown) Debug.Log("Banner shown"); shown = true; }
        public void Hide() { if (shown) Debug.Log("Banner hidden"); shown = false; }
        public void Destroy() { }
    }
}

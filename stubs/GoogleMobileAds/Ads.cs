// Stand-in for the Google Mobile Ads Unity plugin (not Google's code), with only the members that
// AdsManager calls. A load succeeds on the next frame. A shown ad reports opening, then (rewarded)
// the reward, then closing, each on a later frame through the engine's loop, as the plugin raises
// its events on the main thread: never inside Show().
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds
{
    /// <summary>
    /// What the three kinds of ad share.
    /// </summary>
    public abstract class AdStandIn
    {
        private readonly string kind;
        private bool loaded;
        private bool destroyed;

        protected AdStandIn(string kind, string adUnitId)
        {
            this.kind = kind + " " + adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            Later(() =>
            {
                loaded = true;
                Debug.Log("[ads] " + kind + " loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("[ads] " + kind + " shows");
            Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Later(() =>
                {
                    Watched();
                    Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
                });
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// What happens when the whole ad has been watched, a frame before it closes.
        /// </summary>
        protected virtual void Watched() { }

        private void Later(Action action)
        {
            Loop.later.Add(() =>
            {
                if (!destroyed)
                {
                    action();
                }
            });
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[ads] initialized for " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

#pragma warning disable CS0067 // A load never fails here.
    public class BannerView : AdStandIn
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner at " + position, adUnitId) { }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
    }

    public class InterstitialAd : AdStandIn
    {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
    }

    public class RewardedAd : AdStandIn
    {
        public RewardedAd(string adUnitId) : base("rewarded video", adUnitId) { }

        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<Reward> OnUserEarnedReward;

        protected override void Watched()
        {
            Debug.Log("[ads] rewarded video watched");
            OnUserEarnedReward?.Invoke(this, new Reward());
        }
    }
#pragma warning restore CS0067
}

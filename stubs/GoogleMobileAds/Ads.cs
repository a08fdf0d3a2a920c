// Stand-in for Google's mobile ads SDK: ads load at once with no network; an interstitial says on
// the console (Debug.Log) that it shows, then closes at once, as if the user shut it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("smart");
        public static readonly AdSize MediumRectangle = new AdSize("medium rectangle");
        private readonly string name;

        private AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class BannerView
    {
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.size = size;
            this.position = position;
        }

        /// <summary>A loaded banner shows, as the SDK's do.</summary>
        public void LoadAd(AdRequest request) { Show(); }
        public void Show() { Debug.Log("Ad: " + size + " banner shown at " + position); }
        public void Hide() { Debug.Log("Ad: " + size + " banner hidden"); }
    }

    public class InterstitialAd
    {
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        /// <summary>Releases the ad: it is no longer loaded and calls no handler.</summary>
        public void Destroy() { loaded = false; OnAdClosed = null; }

        public void Show()
        {
            loaded = false;
            Debug.Log("Ad: interstitial shown");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}

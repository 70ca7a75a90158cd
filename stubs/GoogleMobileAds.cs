// STAND-IN for the Google Mobile Ads plug-in, an ad service that can't be had here: no network and
// no real ads. A load fills at once, unless a test sets AdNetwork.NoFill; Show prints what it shows.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Stand-in only: set by tests alone, to say that no ad fills.
    /// </summary>
    public static class AdNetwork
    {
        public static bool NoFill;
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// Stand-in only: what a banner and an interstitial share.
    /// </summary>
    public abstract class Ad
    {
        readonly string kind, adUnitId;
        readonly bool showsOnce;
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening;
#pragma warning disable CS0067 // nobody closes an ad or leaves the app for one here
        public event EventHandler<EventArgs> OnAdClosed, OnAdLeavingApplication;
#pragma warning restore CS0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected Ad(string kind, string adUnitId, bool showsOnce)
        {
            this.kind = kind;
            this.adUnitId = adUnitId;
            this.showsOnce = showsOnce;
        }

        public void LoadAd(AdRequest request)
        {
            if (AdNetwork.NoFill)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            else
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = !showsOnce;
            Console.WriteLine($"{kind} ad shows ({adUnitId})");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases the ad: it shows no more and calls no handler.
        /// </summary>
        public void Destroy()
        {
            loaded = false;
            OnAdLoaded = OnAdOpening = null;
            OnAdFailedToLoad = null;
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("Banner", adUnitId, false) { }
    }

    /// <summary>
    /// Loaded from its fill until it is shown.
    /// </summary>
    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("Interstitial", adUnitId, true) { }

        public bool IsLoaded() => loaded;
    }
}

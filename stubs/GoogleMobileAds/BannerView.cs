// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.BannerView): a banner that loads after a short delay and shows/hides by printing.
using System;
using UnityEngine;
using GoogleMobileAds;

// Events that only a user's click would raise are offered but never raised here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize adSize;
        readonly AdPosition position;
        bool visible = true, loaded, destroyed;
        int request;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        /// <summary>
        /// The request's settings are ignored and no network is used. The answer comes after
        /// AdmobTimer.LoadDelay of engine time and fails with "No fill" only when AD_NO_FILL is 1.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) { AdmobTimer.Log("banner load ignored, view destroyed " + adUnitId); return; }
            int mine = ++this.request;
            AdmobTimer.Log("banner load " + adUnitId + " (" + adSize + ", " + position + ")");
            Engine.After(AdmobTimer.LoadDelay, () =>
            {
                if (destroyed || mine != this.request) return;
                if (AdmobTimer.NoFill)
                {
                    AdmobTimer.Log("banner failed to load " + adUnitId + ": No fill");
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                AdmobTimer.Log("banner loaded " + adUnitId + (visible ? " (shown at " + position + ")" : " (hidden)"));
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Show and Hide only record and print here, and nothing is drawn, while the real SDK shows
        /// or hides the banner on screen.
        /// </summary>
        public void Show()
        {
            if (destroyed) return;
            visible = true;
            AdmobTimer.Log("banner show " + adUnitId + " at " + position + (loaded ? "" : " (no ad yet)"));
        }

        public void Hide()
        {
            if (destroyed) return;
            visible = false;
            AdmobTimer.Log("banner hide " + adUnitId);
        }

        public void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            AdmobTimer.Log("banner destroy " + adUnitId);
        }
    }
}

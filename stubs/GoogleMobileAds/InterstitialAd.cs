// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.InterstitialAd): loads after a short delay; a show opens, then closes.
using System;
using UnityEngine;
using GoogleMobileAds;

// Events that only a user's click would raise are offered but never raised here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;
        int request;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The request's settings are ignored and no network is used. The load answers after
        /// AdmobTimer.LoadDelay of engine time and fails only when AD_NO_FILL is 1.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) { AdmobTimer.Log("interstitial load ignored, ad destroyed " + adUnitId); return; }
            int mine = ++this.request;
            AdmobTimer.Log("interstitial load " + adUnitId);
            Engine.After(AdmobTimer.LoadDelay, () =>
            {
                if (destroyed || mine != this.request) return;
                if (AdmobTimer.NoFill)
                {
                    loaded = false;
                    AdmobTimer.Log("interstitial failed to load " + adUnitId + ": No fill");
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                AdmobTimer.Log("interstitial loaded " + adUnitId);
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded && !destroyed;

        /// <summary>
        /// Nothing is drawn here. The ad opens 0.1 s and closes 1.0 s of engine time after Show,
        /// with no player action, while the real ad stays until the player closes it.
        /// </summary>
        public void Show()
        {
            if (destroyed) return;
            if (!loaded)
            {
                AdmobTimer.Log("interstitial not ready " + adUnitId);
                return;
            }
            loaded = false;
            AdmobTimer.Log("interstitial show " + adUnitId);
            Engine.After(0.1f, () =>
            {
                if (destroyed) return;
                AdmobTimer.Log("interstitial opened " + adUnitId);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
            });
            Engine.After(1.0f, () =>
            {
                if (destroyed) return;
                AdmobTimer.Log("interstitial closed " + adUnitId);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            loaded = false;
            AdmobTimer.Log("interstitial destroy " + adUnitId);
        }
    }
}

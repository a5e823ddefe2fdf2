/*
 * Wraps a Google Mobile Ads InterstitialAd for one ad unit. Init creates it and subscribes the
 * handlers; LoadAd sends a fresh request from GgoAdBroker, the loaded and failed events go to
 * OnLoaded and OnError, and closing goes to OnClose. Show calls the SDK Show, then base.Show, and
 * then counts the impression at once instead of waiting for an SDK event.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;


namespace Ad
{
    class GgoInterstitialAd : ADUnitBase
    {
        InterstitialAd interstitial;
        public GgoInterstitialAd()
        {
        }

        public static GgoInterstitialAd GenUint(AdUnitRawData info)
        {
            GgoInterstitialAd interstitialAd = new GgoInterstitialAd();
            interstitialAd.Init(info);
            return interstitialAd;
        }

        internal override void Dispose()
        {
            interstitial.Destroy();
            base.Dispose();
        }

        internal override void LoadAd()
        {
            // Before Init has created the interstitial, loading does nothing.
            if (interstitial == null)
                return;
            DebugUtils.DebugLog("HandleInterstitial LoadAd key:" + _key);            
            base.LoadAd();
            interstitial.LoadAd(GgoAdBroker.CreateAdRequest());
        }
        protected override void Show()
        {            
            ShowInterstitial();
        }
        void ShowInterstitial()
        {
            // IsLoaded is only logged; the SDK Show is called whether or not an ad is ready.
            DebugUtils.DebugLog("ShowInterstitial IsLoaded:" + interstitial.IsLoaded());
            interstitial.Show();
            base.Show();
            // The impression is reported here because no impression event is subscribed, and the
            // opening handler only logs.
            OnImpression();
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            InitInterstitial();
        }

        void InitInterstitial()
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(_key);

            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        }

        #region Interstitial callback handlers

        void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleInterstitialLoaded event received");
            OnLoaded();            
        }

        void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            DebugUtils.DebugLog("HandleInterstitialFailedToLoad event received with message: " + args.Message);
            // The "go2:" prefix marks interstitial load failures in the error text.
            OnError("go2:" + args.Message);
        }

        void HandleInterstitialOpened(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleInterstitialOpened event received");
        }

        void HandleInterstitialClosed(object sender, EventArgs args)
        {            
            DebugUtils.DebugLog("HandleInterstitialClosed event received");
            OnClose();
        }

        void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleInterstitialLeftApplication event received");
        }
        #endregion
    }
}

/*
 * Wraps a Google Mobile Ads BannerView anchored at the bottom of the screen for one ad unit.
 * InitBanner destroys any existing view and builds a new one with its event handlers; Init,
 * RebuildRawUnit and ShowBanner (when no view exists) all go through it. HideBanner hides and
 * destroys the view and then rebuilds a fresh, unloaded one, so the next ShowBanner loads a new
 * ad. A successful load reports both loaded and an impression.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
namespace Ad
{
    internal class GgoBannerView : ADUnitBase
    {
        BannerView bannerView;
        public GgoBannerView()
        {
        }


        public static GgoBannerView GenUint(AdUnitRawData info)
        {
            GgoBannerView bannerView = new GgoBannerView();
            bannerView.Init(info);
            return bannerView;
        }

        internal override void Dispose()
        {
            bannerView.Destroy();
            base.Dispose();
        }

        internal override void DisposeRawUnit()
        {
            base.DisposeRawUnit();
            if (bannerView != null)
                bannerView.Destroy();
        }

        internal override void RebuildRawUnit()
        {
            base.RebuildRawUnit();
            InitBanner();
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            InitBanner();
        }

        void InitBanner()
        {
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
            bannerView = new BannerView(_key, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
            DebugUtils.DebugLog("banner InitBanner");
        }

        internal override void HideBanner()
        {
            if (bannerView == null)
                return;
            bannerView.Hide();
            bannerView.Destroy();
            // Cleared before RebuildRawUnit so that InitBanner does not destroy this view a second
            // time.
            bannerView = null;
            RebuildRawUnit();
        }
        internal override void ShowBanner()
        {
            // A view is created only if missing; after HideBanner one already exists, since the
            // rebuild recreated it.
            if (bannerView == null)
            {
                InitBanner();
            }
            // The load starts and the view is shown right away, without waiting for the loaded
            // event.
            LoadAd();
            bannerView.Show();
            DebugUtils.DebugLog("banner ShowBanner!");

        }

        protected override void Show()
        {
            base.Show();
            bannerView.Show();
        }


        internal override void LoadAd()
        {
            if (bannerView == null)
                return;
            base.LoadAd();
            bannerView.LoadAd(GgoAdBroker.CreateAdRequest());
            DebugUtils.DebugLog("banner LoadAd");
        }

        void HandleAdLoaded(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleAdLoaded event received");
            OnLoaded();
            // The impression is counted as soon as the banner loads; no separate impression event
            // is used.
            OnImpression();
        }

        void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            // The "go1:" prefix marks banner failures in the error text; the interstitial uses
            // "go2:" and the rewarded video "go4:".
            OnError("go1:" + args.Message);
        }

        void HandleAdOpened(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleAdOpened event received");
        }

        void HandleAdClosed(object sender, EventArgs args)
        {
            // Closing the banner's opened ad is forwarded to OnClose.
            OnClose();
            DebugUtils.DebugLog("HandleAdClosed event received");
        }

        void HandleAdLeftApplication(object sender, EventArgs args)
        {
            DebugUtils.DebugLog("HandleAdLeftApplication event received");
        }
    }
}

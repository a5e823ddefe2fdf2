/*
 * Keeps an Audience Network banner AdView for one ad unit: it is built in Init and on
 * RebuildRawUnit, loaded on LoadAd, and shown at ADUtil.BannerBottomPosInDp as soon as it loads.
 * Init hooks OnAutoRefresh to ADUtil.calleeMainTicker and Dispose unhooks it, so every tick checks
 * whether a new request is due. Two flags, a no-fill on the first attempt and whether anything has
 * loaded yet, decide whether InitBanner keeps the current view or replaces it.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
namespace Ad
{
    internal class FBAdView : ADUnitBase
    {
        /// <summary>
        /// True when the current view failed before anything loaded on it; while _hasShowed is
        /// still false this stops InitBanner from replacing that view.
        /// </summary>
        private bool _isNoFillOn1stTime;
        private bool _hasShowed;
        /// <summary>
        /// Time of the last successful load or refresh request; the refresh interval is counted
        /// from here.
        /// </summary>
        private float _lastAutoRefreshSec;
        private AdView bannerView;
        public FBAdView()
        {
        }

        internal static FBAdView GenUint(AdUnitRawData info)
        {
            FBAdView view = new FBAdView();
            view.Init(info);
            return view;
        }

        internal override void Dispose()
        {
            bannerView.Dispose();
            ADUtil.calleeMainTicker -= OnAutoRefresh;
            base.Dispose();
        }

        internal override void DisposeRawUnit()
        {
            base.DisposeRawUnit();
            if (bannerView != null)
                bannerView.Dispose();
        }

        protected override void Show()
        {
            base.Show();
            bannerView.Show((double)ADUtil.BannerBottomPosInDp());
        }

        internal override void RebuildRawUnit()
       {
            base.RebuildRawUnit();
            InitBanner();
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            ADUtil.calleeMainTicker += OnAutoRefresh;
            InitBanner();
        }

        void InitBanner()
        {
            if (bannerView != null)
            {
                // A view whose first load got no fill is kept as it is rather than recreated.
                if (_isNoFillOn1stTime && !_hasShowed)
                {
                    return;
                }

                // Errors from disposing the old view are swallowed so that a new one is still
                // built.
                try
                {
                    bannerView.Dispose();
                }
                catch { }
            }
            Debug.Log("bannerView Dispose and create new one");

            _isNoFillOn1stTime = _hasShowed = false;
            bannerView = new AdView(_key, AdSize.BANNER_HEIGHT_50);
            // The SDK's own refresh is turned off; OnAutoRefresh drives the reloads instead.
            bannerView.DisableAutoRefresh();
            bannerView.Register(ADUtil.rootObj);
            bannerView.AdViewDidLoad = OnBannerOk;
            bannerView.AdViewDidFailWithError = OnBannerFail;
            bannerView.AdViewDidClick = OnClick;
            bannerView.AdViewWillLogImpression = OnImpression;
        }


        internal override void LoadAd()
        {
            if (bannerView == null)
                return;
            base.LoadAd();
            bannerView.LoadAd();
        }

        void OnBannerOk()
        {
            OnLoaded();
            _hasShowed = true;
            _lastAutoRefreshSec = ADUtil.realtimeSinceStartup;
            Show();
        }

        void OnBannerFail(string error)
        {
            // Only a failure before the first load counts as no-fill; once a banner has loaded,
            // the flag ends up false.
            _isNoFillOn1stTime = !_hasShowed;
            OnError(error);
        }

        void OnAutoRefresh()
        {
            if (!_hasShowed)
                return;

            // Example: with an interval of 30 and the last load at 100 s, a tick at 125 s returns
            // here, while a tick at 131 s sends a request and moves the mark to 131.
            if (ADUtil.realtimeSinceStartup - _lastAutoRefreshSec < FBAdBroker.autoRefreshBannerItv)
                return;

            if (_hasShowed)
            {
                Debug.Log("OnAutoRefresh Facebook Banner on " + _lastAutoRefreshSec + "s");
                _lastAutoRefreshSec = ADUtil.realtimeSinceStartup;
                Request(false);
            }
        }
    }
}

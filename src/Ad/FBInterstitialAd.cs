/*
 * Wraps an Audience Network interstitial for one ad unit: Init builds it and routes its load,
 * error, close and click callbacks straight to the ADUnitBase handlers. Impressions go through
 * OnInterImpression, which forwards at most one per Show call.
 */
using UnityEngine;

using AudienceNetwork;

namespace Ad
{
    internal class FBInterstitialAd : ADUnitBase
    {
        InterstitialAd _interstitial;
        /// <summary>
        /// Cleared by each Show; the first impression event after that is forwarded, and any more
        /// before the next Show are dropped.
        /// </summary>
        bool _hasImpression;
        public FBInterstitialAd()
        {
        }

        public static FBInterstitialAd GenUint(AdUnitRawData info)
        {
            FBInterstitialAd interstitialAd = new FBInterstitialAd();
            interstitialAd.Init(info);
            return interstitialAd;
        }

        internal override void Dispose()
        {
            _interstitial.Dispose();
            base.Dispose();
        }

        internal override void LoadAd()
        {
            if (_interstitial == null)
                return;
            // Here the SDK load starts before base.LoadAd runs.
            _interstitial.LoadAd();
            base.LoadAd();
        }
        protected override void Show()
        {
            base.Show();
            _hasImpression = false;
            _interstitial.Show();
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            InitInterstitial();
        }

        void InitInterstitial()
        {

            if (_interstitial != null)
            {
                _interstitial.Dispose();
            }
            _interstitial = new InterstitialAd(_key);
            _interstitial.Register(ADUtil.rootObj);
            _interstitial.InterstitialAdDidLoad = OnLoaded;
            _interstitial.InterstitialAdDidFailWithError = OnError;
            _interstitial.InterstitialAdWillLogImpression = OnInterImpression;
            _interstitial.InterstitialAdDidClose = OnClose;
            _interstitial.interstitialAdDidClick = OnClick;
        }

        void OnInterImpression()
        {
            if (_hasImpression)
                return;
            _hasImpression = true;
            OnImpression();
        }

    }
}

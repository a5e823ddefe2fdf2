/*
 * Wraps an Audience Network native ad as an ad unit. Each LoadAd builds a fresh NativeAd for the
 * unit key and wires its load, error, impression and click events into the base unit's handlers.
 * When the unit is available, PopAsWrapper detaches the loaded ad, reports show, impression and
 * close, and hands the ad to the caller in a wrapper.
 */
using UnityEngine;
using AudienceNetwork;


namespace Ad
{
    class FBNativeAdUnit : ADUnitBase, INativeUnit
    {
        /// <summary>
        /// The constructor does no setup, so units are built here, where InitUint runs with the raw
        /// config.
        /// </summary>
        public static FBNativeAdUnit GenUint(AdUnitRawData info){
            FBNativeAdUnit t = new FBNativeAdUnit();
            t.Init (info);
            return t;
        }
                

        private GameObject puppet4Preload;

        internal override void Dispose(){
            if (this._nativeAd != null)
            {
                this._nativeAd.Dispose();
            }

            if (puppet4Preload != null)
                GameObject.Destroy(puppet4Preload);

            base.Dispose();
        }


        #region INativeAdUnit implementation
        public INativeWrapper PopAsWrapper(){
            AudienceNetwork.NativeAd ad = PopAndShow();

            if(ad == null)
                return null;

            return new FBNativeAdWrapper(ad);
        }


        /// <summary>
        /// Returns null unless the unit is available. The field is cleared first, so a later
        /// Dispose or RebuildNativeAd cannot dispose the ad now owned by the caller. Show,
        /// impression and close are all reported here at once, not by the SDK.
        /// </summary>
        private NativeAd PopAndShow(){
            if(isAvaiable){
                NativeAd ad = this._nativeAd;
                _nativeAd = null;

                RemoveNative(ad);
                Show();
                OnImpression();

                OnClose(); 
                return ad;
            }
            return null;

        }


        /// <summary>
        /// Detaches the handlers that point back into this unit, so the handed-out ad no longer
        /// drives its events. The media download handler stays set.
        /// </summary>
        private void RemoveNative(NativeAd ad){
            ad.NativeAdDidLoad = null;
            ad.NativeAdDidFailWithError = null; 
            ad.NativeAdWillLogImpression = null; 
            ad.NativeAdDidClick = null; 
        }
        #endregion


        #region Native
        internal NativeAd _nativeAd;
        #endregion



        #region private behaviour
        private void Init(AdUnitRawData info){
            InitUint(info);
        }

        /// <summary>
        /// Disposes any previous ad first, so each load replaces the unit's ad. Handlers are set
        /// before LoadAd starts the request.
        /// </summary>
        private void RebuildNativeAd(){
            if (this._nativeAd != null)
            {
                this._nativeAd.Dispose();
            }
            
            this._nativeAd = new NativeAd(_key);
            this._nativeAd.RegisterGameObject(ADUtil.rootObj);
            

            this._nativeAd.NativeAdDidLoad = new FBNativeAdBridgeCallback(OnNativeLoaded);

            this._nativeAd.NativeAdDidDownloadMedia = new FBNativeAdBridgeCallback(OnMediaLoaded);
            this._nativeAd.NativeAdDidFailWithError = new FBNativeAdBridgeErrorCallback(OnError);

            this._nativeAd.NativeAdWillLogImpression = new FBNativeAdBridgeCallback(OnImpression);

            this._nativeAd.NativeAdDidClick = new FBNativeAdBridgeCallback(OnClick);
            
        }

        void OnNativeLoaded(){
            OnLoaded();
            Debug.Log ("OnNativeLoaded At " + _nativeAd.uniqueId);

        }

        void OnMediaLoaded(){
            Debug.Log ("OnMediaLoaded At " + _nativeAd.uniqueId);

        }
        #endregion

        #region implemented abstract members of ADUnitBase
        internal override void LoadAd ()
        {
            base.LoadAd ();
            RebuildNativeAd();
            this._nativeAd.LoadAd();
        }
        #endregion
    }


}

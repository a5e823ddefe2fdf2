/*
 * Sets up Unity Ads and builds its units from raw config. The broker initializes the SDK only for
 * a real app id with at least one Unity Ads unit, and it maps interstitial and video types to unit
 * classes. The interstitial polls readiness on the main-thread dispatcher every 0.1 seconds and
 * treats any show result as a close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

using System;


namespace Ad
{
    public class UnityAdBroker
    {


        /// <summary>
        /// Banner, native and native interstitial types, and any unknown type, yield null.
        /// </summary>
        internal static ADUnitBase GenUnit(AdUnitRawData info){
            switch (info.adType) {
            case AD_TYPE.BANNER:
                return null;
            case AD_TYPE.INTERSTITIAL:
                return UnityInterstitialAd.GenUint(info);
            case AD_TYPE.VIDEO:
                return UnityRewardVideoAd.GenUint(info);
            case AD_TYPE.NATIVE:
                return null;
            case AD_TYPE.NATIVE_INTERSTITIAL:
                return null;
                
            default:
                return null;
            }
        }

        private static bool HasUnityAdUnit(AdCfg cfg){
            foreach (AdUnitRawData unit in cfg.units) {
                if(unit.adChannel == AD_CHANNEL.UNITYADS)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Skips initialization when the app id is empty or "0", or when every unit uses another
        /// channel.
        /// </summary>
        internal static void InitMob(AdCfg cfg){
            if(String.IsNullOrEmpty(cfg.unityApp))
                return;
            if(cfg.unityApp == "0")
                return;
            if(HasUnityAdUnit(cfg)){}
            else{
                return;
            }
            Advertisement.Initialize (cfg.unityApp);
        }
    }


    class UnityInterstitialAd : ADUnitBase
    {
        #region implemented abstract members of ADUnitBase

        public static UnityInterstitialAd GenUint(AdUnitRawData info){
            UnityInterstitialAd t = new UnityInterstitialAd();
            t.Init (info);
            return t;
        }


        internal override void Dispose(){

            base.Dispose();
        }

        /// <summary>
        /// If the placement is ready, the loaded event fires at once; otherwise a new polling
        /// coroutine is queued.
        /// </summary>
        internal override void LoadAd ()
        {
            base.LoadAd ();
            if(Advertisement.IsReady(_key)){
                OnLoaded();
            }
            else{
                UnityMainThreadDispatcher.Instance().Enqueue(OnUnityAdsReady());
            }
        }

        protected override void Show ()
        {
            ShowInterstitial ();
        }

        /// <summary>
        /// The impression is reported right after the show call, before the result callback
        /// arrives.
        /// </summary>
        void ShowInterstitial(){
            base.Show ();

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            
            Advertisement.Show(_key, options);
            OnImpression();
        }

        #endregion

        #region private behaviour
        private void Init(AdUnitRawData info){
            InitUint(info);
            InitInterstitial();
        }

        private void InitInterstitial(){
            UnityMainThreadDispatcher.Instance().Enqueue(OnUnityAdsReady());
        }


        /// <summary>
        /// The do-while waits one interval before the first check, so loaded fires at least 0.1 s
        /// later. It keeps looping until the placement is ready.
        /// </summary>
        IEnumerator OnUnityAdsReady() {
            do
            {
                yield return _waitSeconds;
            } while (!Advertisement.IsReady(_key));
            OnLoaded();
        }

        private WaitForSeconds _waitSeconds = new WaitForSeconds(0.1f);


        /// <summary>
        /// Finished, skipped and failed are all reported as a close, and the result itself is not
        /// passed on.
        /// </summary>
        void HandleShowResult (ShowResult result)
        {
            switch (result)
            {
            case ShowResult.Finished:
                OnClose();
                break;
            case ShowResult.Skipped:
                OnClose();
                break;
            case ShowResult.Failed:
                OnClose();
                break;
            }
        }

        #endregion


    }
}

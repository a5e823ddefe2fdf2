/*
 * Wraps a Unity Ads placement, keyed by _key, as an ad unit that shows a reward video. GenUint
 * initialises an instance and attaches the shared state-change callback. Initialisation and LoadAd
 * queue a main-thread coroutine that polls readiness before calling OnLoaded. Show hands
 * HandleShowResult to the SDK, which maps the result to reward and close callbacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ad {
    internal class UnityRewardVideoAd : ADUnitBase {
        internal ADExternalHandleDef.calleeBool2Void calleeVideoStateChange;
        /// <summary>
        /// One instance is reused for every polling step of OnUnityAdsReady.
        /// </summary>
        private WaitForSeconds _waitSeconds = new WaitForSeconds(0.1f);

        public UnityRewardVideoAd() : base() {

        }

        public static UnityRewardVideoAd GenUint(AdUnitRawData info) {
            var unityRewardVideoAd = new UnityRewardVideoAd();
            unityRewardVideoAd.Init(info);
            unityRewardVideoAd.calleeVideoStateChange = ADUtil.calleeVideoStateChange;
            return unityRewardVideoAd;
        }

        internal override void Dispose() {
            calleeVideoStateChange = null;
            base.Dispose();
        }

        internal override void LoadAd() {
            base.LoadAd();
            // When the placement is already ready, OnLoaded fires synchronously; otherwise a
            // polling coroutine is queued on the main thread.
            if (Advertisement.IsReady(_key)) {
                OnLoaded();
            } else {
                UnityMainThreadDispatcher.Instance().Enqueue(OnUnityAdsReady());
            }
        }

        protected override void Show() {
            base.Show();
            var options = new ShowOptions {
                resultCallback = HandleShowResult
            };
            Advertisement.Show(_key, options);
            // The impression and state change are reported as soon as Show returns, before any
            // result reaches HandleShowResult.
            OnImpression();
            if (calleeVideoStateChange != null) {
                calleeVideoStateChange(isAvaiable);
            }
        }

        private void Init(AdUnitRawData info) {
            InitUint(info);
            InitVideo();
        }

        private void InitVideo() {
            UnityMainThreadDispatcher.Instance().Enqueue(OnUnityAdsReady());
        }

        private IEnumerator OnUnityAdsReady() {
            // The do-while waits 0.1 seconds before its first check, so OnLoaded fires at least
            // one step later even when the placement is already ready; polling goes on until the
            // key reports ready.
            do {
                yield return _waitSeconds;
            } while (!Advertisement.IsReady(_key));
            OnLoaded();
            if (calleeVideoStateChange != null) {
                calleeVideoStateChange(isAvaiable);
            }
        }
        
        private void HandleShowResult(ShowResult result) {
            // Only Finished grants the reward before closing; Failed and Skipped just close, and
            // any other value does nothing.
            switch (result) {
                case ShowResult.Failed:
                    OnClose();
                    break;
                case ShowResult.Skipped:
                    OnClose();
                    break;
                case ShowResult.Finished:
                    OnVideoReward();
                    OnClose();
                    break;
            }
        }
    }
}

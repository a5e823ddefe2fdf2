/*
 * Rewarded video unit over the Google Mobile Ads RewardBasedVideoAd singleton, which every
 * instance of this class shares. Static state records which unit key made the last load
 * (curVideoKey) and whether a load or playback holds the singleton (isOccupied). All instances
 * subscribe to the same singleton events, so each handler that changes state first checks that its
 * own key is the current one and ignores events belonging to another unit. Readiness changes go to
 * calleeVideoStateChange, copied from ADUtil at creation.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Ad
{
    internal class GgoRewardBasedVideoAd : ADUnitBase
    {
        internal ADExternalHandleDef.calleeBool2Void calleeVideoStateChange;
        /// <summary>
        /// A single reference for all instances, set to RewardBasedVideoAd.Instance by each Init.
        /// </summary>
        static RewardBasedVideoAd rewardBasedVideo;
        /// <summary>
        /// Key of the unit that made the last load; only that unit handles the load, fail, reward
        /// and close events and can count as available.
        /// </summary>
        static string curVideoKey;
        /// <summary>
        /// Set when a load starts and cleared on load failure or close; while it is set, other keys
        /// cannot load.
        /// </summary>
        static bool isOccupied;
        public GgoRewardBasedVideoAd()
        {
        }

        public static GgoRewardBasedVideoAd GenUint(AdUnitRawData info)
        {
            GgoRewardBasedVideoAd rewardBasedVideoAd = new GgoRewardBasedVideoAd();
            rewardBasedVideoAd.Init(info);
            rewardBasedVideoAd.calleeVideoStateChange = ADUtil.calleeVideoStateChange;
            return rewardBasedVideoAd;
        }

        internal override void Dispose()
        {
            calleeVideoStateChange = null;
            // The shared instance stays for the other units; only this unit's handlers are removed.
            if (rewardBasedVideo != null)
            {
                rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
                rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
                rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
                rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
                rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
                rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
                rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
            }
            base.Dispose();
        }

        internal override void LoadAd()
        {
            // The static reference is null only until some instance has run Init.
            if (rewardBasedVideo == null)
                return;
            // Example: after unit "a" loads, curVideoKey is "a" and isOccupied is true; LoadAd on
            // unit "b" reports an error and returns, while "a" may load again. Once "a" closes or
            // fails, "b" can load and takes over the key.
            if (isOccupied && curVideoKey != _key)
            {
                OnError("admob instance occupied by another key");
                return;
            }
            base.LoadAd();
            // The key is recorded before the SDK load so that the events for this load pass the
            // key check.
            curVideoKey = _key;
            isOccupied = true;
            rewardBasedVideo.LoadAd(GgoAdBroker.CreateAdRequest(), _key);
            if (calleeVideoStateChange != null)
            {
                // Reports isAvaiable as it stands when the load is issued; the loaded handler
                // later reports true.
                calleeVideoStateChange(isAvaiable);
            }
        }
        protected override void Show()
        {
            base.Show();
            rewardBasedVideo.Show();
            // The impression is reported at show time, since no impression event is handled.
            OnImpression();
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(isAvaiable);
            }
        }
        protected override bool IsUnitAvaiable()
        {
            // Available only while holding the current key, so once another key loads, this unit
            // reports unavailable whatever the base says.
            return curVideoKey == _key && base.IsUnitAvaiable();
        }
        internal override bool occupied
        {
            get
            {
                // Example: with curVideoKey "a" and isOccupied true, unit "a" gets false and unit
                // "b" gets true; once isOccupied clears, both get false.
                return curVideoKey != _key && isOccupied;
            }
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            InitVideo();
        }

        void InitVideo()
        {
            // Each Init adds this instance's handlers to the shared singleton; Dispose removes
            // them again.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }
        #region RewardBasedVideo callback handlers

        void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            // Shared events reach every subscribed unit; only the unit holding the current key
            // reacts.
            if (_key != curVideoKey)
                return;
            Debug.Log("HandleRewardBasedVideoLoaded event received");
            OnLoaded();
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(true);
            }
        }

        void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            if (_key != curVideoKey)
                return;

            // A failed load frees the singleton for any key.
            isOccupied = false;
            Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
            OnError("go4:" + args.Message);
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(false);
            }
        }

        void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoOpened event received");
        }

        void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
        }

        void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            if (_key != curVideoKey)
                return;

            Debug.Log("HandleRewardBasedVideoClosed event received");
            // Closing frees the singleton; curVideoKey stays, so this unit keeps the key until
            // another one loads.
            isOccupied = false;
            OnClose();
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(false);
            }
        }

        void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            // Rewards for another unit's video are ignored so that only the unit that loaded it
            // pays out.
            if (_key != curVideoKey)
                return;
            Debug.Log("HandleRewardBasedVideoRewarded event received for "
                        + args.Amount.ToString() + " " + args.Type);
            OnVideoReward();
        }

        void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoLeftApplication event received");
        }
        #endregion
    }
}

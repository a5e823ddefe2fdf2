/*
 * Wraps an Audience Network rewarded video for one ad unit. Besides reporting to ADUnitBase, it
 * tells calleeVideoStateChange, copied from ADUtil at creation, whether a video is ready: true on
 * load, and false on a load failure or an impression. Errors raised while the video is showing
 * only go to data collection and are not treated as load errors. Dispose clears the callback
 * before releasing the SDK object.
 */
using UnityEngine;

using AudienceNetwork;

namespace Ad
{
    internal class FBRewardedVideoAd : ADUnitBase
    {
        RewardedVideoAd _rewardedVideo;

        /// <summary>
        /// Readiness listener; it may be null, so every call to it is guarded.
        /// </summary>
        internal ADExternalHandleDef.calleeBool2Void calleeVideoStateChange;

        public FBRewardedVideoAd()
        {
        }

        public static FBRewardedVideoAd GenUint(AdUnitRawData info)
        {
            FBRewardedVideoAd fBRewardedVideoAd = new FBRewardedVideoAd();
            fBRewardedVideoAd.Init(info);
            fBRewardedVideoAd.calleeVideoStateChange = ADUtil.calleeVideoStateChange;
            return fBRewardedVideoAd;            
        }

        internal override void Dispose()
        {
            calleeVideoStateChange = null;
            _rewardedVideo.Dispose();
            base.Dispose();
        }


        protected override void Show()
        {
            base.Show();
            _rewardedVideo.Show();
        }

        internal override void LoadAd()
        {
            if (_rewardedVideo == null)
                return;
            base.LoadAd();
            _rewardedVideo.LoadAd();
        }

        void Init(AdUnitRawData info)
        {
            InitUint(info);
            InitVideo();
        }

        void InitVideo()
        {

            if (_rewardedVideo != null)
            {
                _rewardedVideo.Dispose();
            }
            _rewardedVideo = new RewardedVideoAd(_key);
            _rewardedVideo.Register(ADUtil.rootObj);
            _rewardedVideo.RewardedVideoAdDidLoad = OnRwdLoaded;
            // Finishing the video is what triggers the reward.
            _rewardedVideo.RewardedVideoAdComplete = OnVideoReward;
            _rewardedVideo.RewardedVideoAdDidFailWithError = OnRwdError;
            _rewardedVideo.RewardedVideoAdWillLogImpression = OnRwdImpression;
            _rewardedVideo.RewardedVideoAdDidClose = OnClose;
            _rewardedVideo.RewardedVideoAdDidClick = OnClick;
        }

        void OnRwdLoaded()
        {
            Debug.Log("FB Video OnRwdLoaded" );
            OnLoaded();
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(true);
            }
        }

        void OnRwdError(string msg)
        {
            // During playback an error is only sent to ADUtil.calleeADDataCollect with the channel
            // and code; the unit's error handling and the readiness listener are left untouched.
            if (showing)
            {
                ADUtil.calleeADDataCollect("ad_error", _strCh, _code, msg);
            }
            else
            {
                OnError(msg);
                if (calleeVideoStateChange != null)
                {
                    calleeVideoStateChange(false);
                }
            }
        }

        void OnRwdImpression()
        {
            Debug.Log("FB Video OnImpression");
            OnImpression();
            // Once the video has been seen it is no longer ready, so listeners are told false.
            if (calleeVideoStateChange != null)
            {
                calleeVideoStateChange(false);
            }
        }
    }
}

// Stand-in for the Audience Network SDK (AudienceNetwork.RewardedVideoAd): loads after a short delay; a show logs the impression, completes (the reward), then closes.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public sealed class RewardedVideoAd : IDisposable
    {
        readonly string placementId;
        readonly HandlerLink link = new HandlerLink();
        bool loaded, disposed;
        int request;

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }
        /// <summary>
        /// Never invoked here, since nothing can tap this ad; the SDK calls it when the player taps
        /// the ad.
        /// </summary>
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete { get; set; }

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject) => link.Register(gameObject);

        public void LoadAd()
        {
            if (disposed) { AudienceTimer.Log("rewarded load ignored, ad disposed " + placementId); return; }
            int mine = ++request;
            AudienceTimer.Log("rewarded load " + placementId);
            Engine.After(AudienceTimer.LoadDelay, () =>
            {
                if (disposed || mine != request) return;
                if (AudienceTimer.NoFill)
                {
                    loaded = false;
                    AudienceTimer.Log("rewarded failed to load " + placementId + ": " + AudienceTimer.NoFillError);
                    link.Post(() => RewardedVideoAdDidFailWithError?.Invoke(AudienceTimer.NoFillError));
                    return;
                }
                loaded = true;
                AudienceTimer.Log("rewarded loaded " + placementId);
                link.Post(() => RewardedVideoAdDidLoad?.Invoke());
            });
        }

        public bool Show()
        {
            if (disposed || !loaded)
            {
                AudienceTimer.Log("rewarded not ready " + placementId);
                return false;
            }
            loaded = false;
            AudienceTimer.Log("rewarded show " + placementId);
            Engine.After(0.1f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("rewarded impression " + placementId);
                link.Post(() => RewardedVideoAdWillLogImpression?.Invoke());
            });
            // The reward comes on its own after one second unless AD_SKIP=1; the SDK gives it only
            // once the video has been watched to its end.
            if (!AudienceTimer.Skip) Engine.After(1.0f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("rewarded complete " + placementId);
                link.Post(() => RewardedVideoAdComplete?.Invoke());
            });
            // The ad closes itself; the SDK waits for the player to close it.
            Engine.After(1.2f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("rewarded closed " + placementId);
                link.Post(() => RewardedVideoAdDidClose?.Invoke());
            });
            return true;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            loaded = false;
            AudienceTimer.Log("rewarded disposed " + placementId);
            link.Release();
        }
    }
}

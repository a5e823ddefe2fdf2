// Stand-in for the Audience Network SDK (AudienceNetwork.InterstitialAd): loads after a short delay; a show logs the impression, then closes.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public sealed class InterstitialAd : IDisposable
    {
        readonly string placementId;
        readonly HandlerLink link = new HandlerLink();
        bool loaded, disposed;
        int request;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression { get; set; }
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }
        /// <summary>Lower-case spelling, as the game's code uses it.</summary>
        public FBInterstitialAdBridgeCallback interstitialAdDidClick { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose { get; set; }

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject) => link.Register(gameObject);

        public void LoadAd()
        {
            if (disposed) { AudienceTimer.Log("interstitial load ignored, ad disposed " + placementId); return; }
            int mine = ++request;
            AudienceTimer.Log("interstitial load " + placementId);
            // Loading succeeds after a fixed half second with no network request and fails only
            // under AD_NO_FILL=1; the SDK fetches a real ad.
            Engine.After(AudienceTimer.LoadDelay, () =>
            {
                if (disposed || mine != request) return;
                if (AudienceTimer.NoFill)
                {
                    loaded = false;
                    AudienceTimer.Log("interstitial failed to load " + placementId + ": " + AudienceTimer.NoFillError);
                    link.Post(() => InterstitialAdDidFailWithError?.Invoke(AudienceTimer.NoFillError));
                    return;
                }
                loaded = true;
                AudienceTimer.Log("interstitial loaded " + placementId);
                link.Post(() => InterstitialAdDidLoad?.Invoke());
            });
        }

        public bool Show()
        {
            if (disposed || !loaded)
            {
                AudienceTimer.Log("interstitial not ready " + placementId);
                return false;
            }
            loaded = false;
            AudienceTimer.Log("interstitial show " + placementId);
            Engine.After(0.1f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("interstitial impression " + placementId);
                link.Post(() => InterstitialAdWillLogImpression?.Invoke());
            });
            // The ad closes itself after one second; in the SDK it stays up until the player
            // closes it.
            Engine.After(1.0f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("interstitial closed " + placementId);
                link.Post(() => InterstitialAdDidClose?.Invoke());
            });
            return true;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            loaded = false;
            AudienceTimer.Log("interstitial disposed " + placementId);
            link.Release();
        }
    }
}

// Stand-in for the Audience Network SDK (AudienceNetwork.NativeAd, AdChoices): a native ad that loads after a short delay, with placeholder texts, and logs an impression once shown.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public sealed class NativeAd : IDisposable
    {
        static int nextId;

        readonly string placementId;
        readonly HandlerLink link = new HandlerLink();
        bool loaded, impressionLogged, disposed;
        int request;

        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidDownloadMedia { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

        public int uniqueId { get; }
        public string AdvertiserName { get; private set; }
        public string SocialContext { get; private set; }
        public string Body { get; private set; }
        public string SponsoredTranslation { get; private set; }
        public string CallToAction { get; private set; }

        public NativeAd(string placementId)
        {
            this.placementId = placementId;
            uniqueId = ++nextId;
        }

        public void RegisterGameObject(GameObject gameObject) => link.Register(gameObject);

        /// <summary>
        /// The views and camera are ignored, so no tap ever reaches NativeAdDidClick; the SDK makes
        /// these views clickable.
        /// </summary>
        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToAction, RectTransform iconView, Camera camera)
        {
            if (disposed) return;
            AudienceTimer.Log("native " + uniqueId + " registered for interaction " + placementId);
            if (!loaded || impressionLogged) return;
            impressionLogged = true;
            Engine.After(0.1f, () =>
            {
                if (disposed) return;
                AudienceTimer.Log("native " + uniqueId + " impression " + placementId);
                link.Post(() => NativeAdWillLogImpression?.Invoke());
            });
        }

        public void LoadAd()
        {
            if (disposed) { AudienceTimer.Log("native load ignored, ad disposed " + placementId); return; }
            int mine = ++request;
            AudienceTimer.Log("native " + uniqueId + " load " + placementId);
            Engine.After(AudienceTimer.LoadDelay, () =>
            {
                if (disposed || mine != request) return;
                if (AudienceTimer.NoFill)
                {
                    loaded = false;
                    AudienceTimer.Log("native " + uniqueId + " failed to load " + placementId + ": " + AudienceTimer.NoFillError);
                    link.Post(() => NativeAdDidFailWithError?.Invoke(AudienceTimer.NoFillError));
                    return;
                }
                loaded = true;
                impressionLogged = false;
                // These are fixed placeholder texts; the SDK fills them from the ad it received.
                AdvertiserName = "Stand-in advertiser";
                SocialContext = "";
                Body = "Stand-in native ad";
                SponsoredTranslation = "Sponsored";
                CallToAction = "Learn more";
                AudienceTimer.Log("native " + uniqueId + " loaded " + placementId);
                link.Post(() => NativeAdDidLoad?.Invoke());
                // Nothing is downloaded here. The SDK fires this once the ad's images have
                // arrived, not after a set 0.1 s.
                Engine.After(0.1f, () =>
                {
                    if (disposed || mine != request) return;
                    AudienceTimer.Log("native " + uniqueId + " media downloaded " + placementId);
                    link.Post(() => NativeAdDidDownloadMedia?.Invoke());
                });
            });
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            loaded = false;
            AudienceTimer.Log("native " + uniqueId + " disposed " + placementId);
            link.Release();
        }
    }

    /// <summary>The "AdChoices" button of a native ad panel.</summary>
    public class AdChoices : MonoBehaviour
    {
        NativeAd nativeAd;

        public void SetAd(NativeAd nativeAd)
        {
            this.nativeAd = nativeAd;
        }

        /// <summary>
        /// Only logs; the SDK's button opens the ad's AdChoices page.
        /// </summary>
        public void AdChoicesTapped()
        {
            AudienceTimer.Log("ad choices tapped" + (nativeAd != null ? " (native " + nativeAd.uniqueId + ")" : ""));
        }
    }
}

// Stand-in for the Audience Network SDK (AudienceNetwork.AdView): a banner that loads after a short delay, logs an impression when shown, and prints.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public sealed class AdView : IDisposable
    {
        readonly string placementId;
        readonly AdSize size;
        readonly HandlerLink link = new HandlerLink();
        bool loaded, impressionLogged, disposed;
        int request;

        public FBAdViewBridgeCallback AdViewDidLoad { get; set; }
        public FBAdViewBridgeCallback AdViewWillLogImpression { get; set; }
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError { get; set; }
        /// <summary>
        /// Never invoked here, since nothing can tap this banner; the SDK calls it when the player
        /// taps the ad.
        /// </summary>
        public FBAdViewBridgeCallback AdViewDidClick { get; set; }

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
            this.size = size;
        }

        public void Register(GameObject gameObject) => link.Register(gameObject);

        /// <summary>
        /// Only logs. This banner never refreshes itself anyway, unlike the SDK's banner, which
        /// keeps refreshing until this is called.
        /// </summary>
        public void DisableAutoRefresh()
        {
            if (disposed) return;
            AudienceTimer.Log("banner auto refresh off " + placementId);
        }

        public void LoadAd()
        {
            if (disposed) { AudienceTimer.Log("banner load ignored, view disposed " + placementId); return; }
            int mine = ++request;
            AudienceTimer.Log("banner load " + placementId + " (" + size + ")");
            Engine.After(AudienceTimer.LoadDelay, () =>
            {
                if (disposed || mine != request) return;
                if (AudienceTimer.NoFill)
                {
                    loaded = false;
                    AudienceTimer.Log("banner failed to load " + placementId + ": " + AudienceTimer.NoFillError);
                    link.Post(() => AdViewDidFailWithError?.Invoke(AudienceTimer.NoFillError));
                    return;
                }
                loaded = true;
                impressionLogged = false;
                AudienceTimer.Log("banner loaded " + placementId);
                link.Post(() => AdViewDidLoad?.Invoke());
            });
        }

        public bool Show(double y) => Present("y " + y);

        public bool Show(AdPosition position) => Present(position.ToString());

        /// <summary>
        /// Only logs; the SDK puts a banner view on screen at that spot.
        /// </summary>
        bool Present(string where)
        {
            if (disposed || !loaded)
            {
                AudienceTimer.Log("banner not ready " + placementId);
                return false;
            }
            AudienceTimer.Log("banner shown " + placementId + " at " + where);
            if (!impressionLogged)
            {
                impressionLogged = true;
                int mine = request;
                Engine.After(0.1f, () =>
                {
                    if (disposed || mine != request) return;
                    AudienceTimer.Log("banner impression " + placementId);
                    link.Post(() => AdViewWillLogImpression?.Invoke());
                });
            }
            return true;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            loaded = false;
            AudienceTimer.Log("banner disposed " + placementId);
            link.Release();
        }
    }
}

// Stand-in for the Unity Monetization SDK (UnityEngine.Monetization): placements fill after a short delay once initialised and report their state changes; a show plays and reports its result.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public enum PlacementContentState
    {
        Ready,
        NotAvailable,
        Disabled,
        Waiting,
        NoFill,
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContentStateChangeEventArgs : EventArgs
    {
        internal PlacementContentStateChangeEventArgs(string placementId, PlacementContent placementContent, PlacementContentState newState)
        {
            this.placementId = placementId;
            this.placementContent = placementContent;
            this.newState = newState;
        }

        public string placementId { get; }
        public PlacementContent placementContent { get; }
        public PlacementContentState newState { get; }
    }

    public class PlacementContent
    {
        internal readonly string id;
        internal PlacementContentState state = PlacementContentState.Waiting;
        internal bool filling;

        internal PlacementContent(string id) { this.id = id; }
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        internal ShowAdPlacementContent(string id) : base(id) { }

        public void Show(ShowAdFinishCallback finishCallback) => Monetization.ShowContent(this, finishCallback);
    }

    public static class Monetization
    {
        static bool initialized;
        static readonly Dictionary<string, ShowAdPlacementContent> placements = new Dictionary<string, ShowAdPlacementContent>();

        public static event EventHandler<PlacementContentStateChangeEventArgs> onPlacementContentStateChange;

        static Monetization()
        {
            MonetizationTimer.Reset += () => { initialized = false; placements.Clear(); onPlacementContentStateChange = null; };
        }

        public static void Initialize(string gameId, bool testMode)
        {
            MonetizationTimer.Log("initialize " + gameId + (testMode ? " (test mode)" : ""));
            if (initialized) return;
            initialized = true;
            foreach (var content in placements.Values.ToList()) Fill(content);
        }

        /// <summary>
        /// A placement the game asks about starts filling (once the SDK is initialised); it turns
        /// Ready after a short delay, or NoFill with env AD_NO_FILL=1.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            var content = Content(placementId);
            return content != null && content.state == PlacementContentState.Ready;
        }

        public static PlacementContent GetPlacementContent(string placementId) => Content(placementId);

        static ShowAdPlacementContent Content(string placementId)
        {
            if (placementId == null) return null;
            if (!placements.TryGetValue(placementId, out var content))
            {
                content = new ShowAdPlacementContent(placementId);
                placements[placementId] = content;
                if (initialized) Fill(content);
            }
            return content;
        }

        static void Fill(ShowAdPlacementContent content)
        {
            if (content.filling) return;
            content.filling = true;
            Engine.After(MonetizationTimer.LoadDelay, () =>
            {
                content.filling = false;
                if (!placements.TryGetValue(content.id, out var current) || current != content) return;
                if (MonetizationTimer.NoFill)
                {
                    MonetizationTimer.Log("placement " + content.id + " failed to load: No fill");
                    SetState(content, PlacementContentState.NoFill);
                    return;
                }
                MonetizationTimer.Log("placement " + content.id + " ready");
                SetState(content, PlacementContentState.Ready);
            });
        }

        static void SetState(ShowAdPlacementContent content, PlacementContentState state)
        {
            content.state = state;
            onPlacementContentStateChange?.Invoke(null, new PlacementContentStateChangeEventArgs(content.id, content, state));
        }

        internal static void ShowContent(ShowAdPlacementContent content, ShowAdFinishCallback finishCallback)
        {
            if (content.state != PlacementContentState.Ready || !placements.TryGetValue(content.id, out var current) || current != content)
            {
                MonetizationTimer.Log("show " + content.id + " failed: not ready");
                Engine.After(0.1f, () => finishCallback?.Invoke(ShowResult.Failed));
                return;
            }
            content.state = PlacementContentState.NotAvailable;
            MonetizationTimer.Log("show " + content.id);
            Engine.After(0.1f, () => MonetizationTimer.Log("video started " + content.id));
            Engine.After(1.2f, () =>
            {
                MonetizationTimer.Log("video finished " + content.id);
                // Every show that plays reports Finished after 1.2 seconds; this stub never
                // reports Skipped, which the real SDK gives when the player skips a video.
                finishCallback?.Invoke(ShowResult.Finished);
                // The placement then fetches its next ad: Waiting, and Ready (or NoFill) shortly after.
                SetState(content, PlacementContentState.Waiting);
                Fill(content);
            });
        }
    }

    /// <summary>
    /// Runs the SDK's work after a delay of engine time (unscaled, as the ad plays outside the
    /// game), from the engine's frame loop. A fresh engine drops pending work and the SDK's state.
    /// </summary>
    internal static class MonetizationTimer
    {
        internal const float LoadDelay = 0.5f;

        internal static event Action Reset;

        static MonetizationTimer()
        {
            Engine.OnReset += () => Reset?.Invoke();
        }

        /// <summary>env AD_NO_FILL=1: every load fails.</summary>
        internal static bool NoFill => Environment.GetEnvironmentVariable("AD_NO_FILL") == "1";

        internal static void Log(string line) => Debug.Log("[unity-monetization] " + line);
    }
}

// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): placements fill after a short delay once initialised; a show plays and reports its result.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        enum State { Waiting, Filling, Ready, NoFill, Showing }

        static bool initialized;
        static readonly Dictionary<string, State> placements = new Dictionary<string, State>();

        static Advertisement()
        {
            UnityAdsTimer.Reset += () => { initialized = false; placements.Clear(); };
        }

        public static void Initialize(string gameId)
        {
            UnityAdsTimer.Log("initialize " + gameId);
            if (initialized) return;
            initialized = true;
            foreach (var id in placements.Keys.ToList()) Fill(id);
        }

        /// <summary>
        /// A placement the game asks about starts filling (once the SDK is initialised); it is ready
        /// after a short delay, or never with env AD_NO_FILL=1.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            if (placementId == null) return false;
            if (!placements.TryGetValue(placementId, out var state))
            {
                placements[placementId] = State.Waiting;
                if (initialized) Fill(placementId);
                return false;
            }
            return state == State.Ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var callback = showOptions?.resultCallback;
            if (placementId == null || !placements.TryGetValue(placementId, out var state) || state != State.Ready)
            {
                UnityAdsTimer.Log("show " + placementId + " failed: not ready");
                Engine.After(0.1f, () => callback?.Invoke(ShowResult.Failed));
                return;
            }
            placements[placementId] = State.Showing;
            UnityAdsTimer.Log("show " + placementId);
            Engine.After(0.1f, () => UnityAdsTimer.Log("video started " + placementId));
            Engine.After(1.2f, () =>
            {
                UnityAdsTimer.Log("video finished " + placementId);
                callback?.Invoke(ShowResult.Finished);
                Fill(placementId);
            });
        }

        static void Fill(string placementId)
        {
            placements[placementId] = State.Filling;
            Engine.After(UnityAdsTimer.LoadDelay, () =>
            {
                if (!placements.TryGetValue(placementId, out var s) || s != State.Filling) return;
                if (UnityAdsTimer.NoFill)
                {
                    placements[placementId] = State.NoFill;
                    UnityAdsTimer.Log("placement " + placementId + " failed to load: No fill");
                    return;
                }
                placements[placementId] = State.Ready;
                UnityAdsTimer.Log("placement " + placementId + " ready");
            });
        }
    }

    /// <summary>
    /// Runs the SDK's work after a delay of engine time (unscaled, as the ad plays outside the
    /// game), from the engine's frame loop. A fresh engine drops pending work and the SDK's state.
    /// </summary>
    internal static class UnityAdsTimer
    {
        internal const float LoadDelay = 0.5f;

        internal static event Action Reset;

        static UnityAdsTimer()
        {
            Engine.OnReset += () => Reset?.Invoke();
        }

        /// <summary>env AD_NO_FILL=1: every load fails.</summary>
        internal static bool NoFill => Environment.GetEnvironmentVariable("AD_NO_FILL") == "1";

        internal static void Log(string line) => Debug.Log("[unityads] " + line);
    }
}

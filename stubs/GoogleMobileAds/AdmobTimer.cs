// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds): the SDK's own callback timing, run on engine time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds
{
    /// <summary>
    /// Runs the SDK's callbacks after a delay of engine time (unscaled, as the ad plays outside the
    /// game), on the main thread from the engine's frame loop. A fresh engine drops pending work.
    /// </summary>
    internal static class AdmobTimer
    {
        internal const float LoadDelay = 0.5f;

        /// <summary>Raised when a fresh engine starts (after pending work is dropped).</summary>
        internal static event Action Reset;

        static AdmobTimer()
        {
            Engine.OnReset += () => Reset?.Invoke();
        }

        /// <summary>env AD_NO_FILL=1: every load fails.</summary>
        internal static bool NoFill => Environment.GetEnvironmentVariable("AD_NO_FILL") == "1";

        /// <summary>env AD_SKIP=1: the player closes every rewarded video before its end (no reward).</summary>
        internal static bool Skip => Environment.GetEnvironmentVariable("AD_SKIP") == "1";

        internal static void Log(string line) => Debug.Log("[admob] " + line);
    }
}

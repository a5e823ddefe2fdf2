// Stand-in for the Audience Network SDK (AudienceNetwork): callback timing on engine time and delivery through the game's AdHandler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>
    /// Runs the SDK's callbacks after a delay of engine time (unscaled, as the ad plays outside the
    /// game), from the engine's frame loop. A fresh engine drops pending work.
    /// </summary>
    internal static class AudienceTimer
    {
        internal const float LoadDelay = 0.5f;

        /// <summary>env AD_NO_FILL=1: every load fails.</summary>
        internal static bool NoFill => Environment.GetEnvironmentVariable("AD_NO_FILL") == "1";

        /// <summary>The network's error text for a load without an ad ("code:message").</summary>
        /// <summary>env AD_SKIP=1: the player closes every rewarded video before its end (no reward).</summary>
        internal static bool Skip => Environment.GetEnvironmentVariable("AD_SKIP") == "1";

        internal const string NoFillError = "1001:No fill";

        internal static void Log(string line) => Debug.Log("[facebook] " + line);
    }

    /// <summary>
    /// What an ad does with the GameObject it is registered to: as the SDK does, it adds an
    /// AudienceNetwork.AdHandler component there (the game's own class, found by name) and hands
    /// each callback to its ExecuteOnMainThread, so callbacks arrive in that handler's Update.
    /// Without a registered object the callbacks run directly.
    /// </summary>
    internal sealed class HandlerLink
    {
        static Type handlerType;
        static MethodInfo execute, removeFromParent;

        Component handler;

        static bool Lookup()
        {
            if (handlerType != null) return true;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = asm.GetType("AudienceNetwork.AdHandler", false); }
                catch { continue; }
                if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                execute = t.GetMethod("ExecuteOnMainThread", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Action) }, null);
                removeFromParent = t.GetMethod("RemoveFromParent", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (execute == null) continue;
                handlerType = t;
                return true;
            }
            return false;
        }

        internal void Register(GameObject gameObject)
        {
            Release();
            if (gameObject == null || !Lookup()) return;
            handler = gameObject.AddComponent(handlerType);
        }

        internal void Post(Action action)
        {
            if (handler != null && handler) execute.Invoke(handler, new object[] { action });
            else action();
        }

        internal void Release()
        {
            if (handler != null && handler && removeFromParent != null) removeFromParent.Invoke(handler, null);
            handler = null;
        }
    }
}

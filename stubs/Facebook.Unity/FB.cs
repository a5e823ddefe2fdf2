// Stand-in for the Facebook SDK (Facebook.Unity): init answers on the next frame, app events are printed, deep-link lookups find no link.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    /// <summary>The answer when there is no link: every field empty.</summary>
    sealed class NoAppLinkResult : IAppLinkResult
    {
        public string Error => null;
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public string RawResult => string.Empty;
        public bool Cancelled => false;
        public string Url => string.Empty;
        public string TargetUrl => string.Empty;
        public string Ref => string.Empty;
        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();
    }

    public sealed class FB
    {
        static bool initialized;

        FB() { }

        static FB()
        {
            Engine.OnReset += () => initialized = false;
        }

        static void Later(Action action) => Engine.After(0f, action);

        public static bool IsInitialized => initialized;

        /// <summary>
        /// Init ignores onHideUnity and authResponse in this stub, while the real SDK calls
        /// onHideUnity when its own UI covers the game. Init completes one frame later without
        /// contacting Facebook.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Debug.Log("[fb] init");
            Later(() =>
            {
                initialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// ActivateApp and LogAppEvent only print here, while the real SDK sends these events to
        /// Facebook.
        /// </summary>
        public static void ActivateApp() => Debug.Log("[fb] event fb_mobile_activate_app {}");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var items = new List<string>();
            if (valueToSum.HasValue) items.Add("_valueToSum=" + valueToSum.Value);
            if (parameters != null) items.AddRange(parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[fb] event " + logEvent + " {" + string.Join(", ", items) + "}");
        }

        /// <summary>
        /// This always answers with an empty link one frame later, while the real SDK reports the
        /// link that opened the app.
        /// </summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null) Later(() => callback(new NoAppLinkResult()));
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                if (callback != null) Later(() => callback(new NoAppLinkResult()));
            }
        }
    }
}

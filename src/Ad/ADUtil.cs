using System.Collections;
using UnityEngine;

namespace Ad
{
    /// <summary>
    /// What the ad units share: the root object they register with, the callbacks the host gave at
    /// Init (main thread, main camera, ad data collection), the video state callback, the screen
    /// measures for placing banners, and a ticker raised every frame.
    /// </summary>
    public static class ADUtil
    {
        internal static GameObject rootObj { get; private set; }

        internal static ADExternalHandleDef.calleeMainThread calleeMainThread { get; private set; }

        internal static ADExternalHandleDef.calleeCollectAD calleeADDataCollect { get; private set; }

        /// <summary>
        /// Copied by each video unit when it is made, so set it before units are made.
        /// </summary>
        internal static ADExternalHandleDef.calleeBool2Void calleeVideoStateChange { get; set; }

        /// <summary>
        /// Raised once a frame from Init on.
        /// </summary>
        internal static event ADExternalHandleDef.calleeVoid2Void calleeMainTicker;

        static ADExternalHandleDef.calleeFetchMainCamera _calleeFetchMainCamera;
        static int _screenHeight;
        static float _dpi;
        static int _stdDpi;

        internal static float realtimeSinceStartup
        {
            get { return Time.realtimeSinceStartup; }
        }

        internal static Camera validCamera4NativeAd
        {
            get { return _calleeFetchMainCamera(); }
        }

        internal static void Init(GameObject root, int width, int height, float dpi,
            ADExternalHandleDef.calleeMainThread mainThread,
            ADExternalHandleDef.calleeFetchMainCamera fetchMainCamera,
            ADExternalHandleDef.calleeCollectAD collectAD,
            string country, int stdDpi, bool isTest)
        {
            Debug.Log("ADUtil Init " + width + "x" + height + " dpi:" + dpi + " country:" + country
                      + " test:" + isTest);
            rootObj = root;
            _screenHeight = height;
            _dpi = dpi;
            _stdDpi = stdDpi;
            calleeMainThread = mainThread;
            _calleeFetchMainCamera = fetchMainCamera;
            calleeADDataCollect = collectAD;
            UnityMainThreadDispatcher.Instance().Enqueue(MainTick());
        }

        /// <summary>
        /// Top of a 50 dp banner at the bottom of the screen, in dp from the top.
        /// </summary>
        internal static float BannerBottomPosInDp()
        {
            return _screenHeight * _stdDpi / _dpi - 50;
        }

        /// <summary>
        /// Moves the rect down by the screen's cut at the top (the part above the safe area), times
        /// dir.
        /// </summary>
        internal static void FixNativePosWithScreenCutSize(RectTransform rect, int dir)
        {
            float cut = Screen.height - Screen.safeArea.yMax;
            rect.anchoredPosition += Vector2.down * cut * dir;
        }

        static IEnumerator MainTick()
        {
            while (true)
            {
                yield return null;
                if (calleeMainTicker != null)
                    calleeMainTicker();
            }
        }
    }
}

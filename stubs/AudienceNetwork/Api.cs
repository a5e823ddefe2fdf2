// Stand-in for the Audience Network SDK (AudienceNetwork): AdSettings, AdSize, AdPosition and the bridge callback delegates.
namespace AudienceNetwork
{
    public static class AdSettings
    {
        /// <summary>
        /// Only logs the ID; the SDK registers that device so it is served test ads.
        /// </summary>
        public static void AddTestDevice(string deviceID) => AudienceTimer.Log("test device " + deviceID);
    }

    public enum AdSize
    {
        BANNER_HEIGHT_50,
    }

    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM,
    }

    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
}

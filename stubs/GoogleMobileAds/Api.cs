// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): AdRequest, MobileAds, AdSize, AdPosition and the event args.
using System;
using System.Collections.Generic;
using GoogleMobileAds;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        internal readonly List<string> testDevices = new List<string>();
        internal bool? tagForChildDirectedTreatment;

        AdRequest() { }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();
            bool? childDirected;

            public Builder() { }

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build()
            {
                var request = new AdRequest { tagForChildDirectedTreatment = childDirected };
                request.testDevices.AddRange(testDevices);
                return request;
            }
        }
    }

    public class MobileAds
    {
        MobileAds() { }

        /// <summary>
        /// Initialize only prints here, while the real SDK starts its ads service for this app id.
        /// </summary>
        public static void Initialize(string appId) => AdmobTimer.Log("initialize " + appId);

        /// <summary>
        /// This only prints here, while the real call sets whether the app pauses while a
        /// full-screen ad is shown on iOS.
        /// </summary>
        public static void SetiOSAppPauseOnBackground(bool pause) => AdmobTimer.Log("iOS app pause on background " + pause);
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        readonly int width, height;

        AdSize(int width, int height) { this.width = width; this.height = height; }

        public override string ToString() => width + "x" + height;
    }

    /// <summary>The SDK's banner positions, with the SDK's values (casts from the game's own enum rely on them).</summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}

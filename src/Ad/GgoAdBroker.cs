/*
 * Static helpers for the Google Mobile Ads units: GenUnit picks the unit class from the ad type,
 * CreateAdRequest builds the request each unit passes to its load call, and InitMob initializes
 * the SDK with an app id.
 */
using GoogleMobileAds.Api;
namespace Ad
{
    public class GgoAdBroker
    {
        /// <summary>
        /// When it is not empty, CreateAdRequest adds it and the fixed list of test device ids to
        /// every request; when empty or null, a plain request is built.
        /// </summary>
        internal static string DEV_TEST_DEVICE = "e2b1edeae8c79ab2c01269c981fde174";
        public GgoAdBroker()
        {
        }

        internal static ADUnitBase GenUnit(AdUnitRawData info)
        {
            switch (info.adType)
            {
                case AD_TYPE.BANNER:
                    return GgoBannerView.GenUint(info);
                case AD_TYPE.INTERSTITIAL:
                    return GgoInterstitialAd.GenUint(info);
                case AD_TYPE.VIDEO:
                    return GgoRewardBasedVideoAd.GenUint(info);
            }
            // Any other ad type gives null, so callers have to handle a missing unit.
            return null;
        }
        internal static GoogleMobileAds.Api.AdRequest CreateAdRequest()
        {
            if (!string.IsNullOrEmpty(DEV_TEST_DEVICE))
            {
                // A new request is built on every call.
                return new GoogleMobileAds.Api.AdRequest.Builder().
                    AddTestDevice(DEV_TEST_DEVICE).
                    AddTestDevice("SIMULATOR").
                    AddTestDevice("B58276C554540986E6A6AE4E4FAF4B74").
                    AddTestDevice("6CA39F0C58F0E67D24B7BB88FFC80C32").
                    AddTestDevice("F3EF97144CD4B111518D8C67810AF402").
                    AddTestDevice("F77A6AA819ABF0898EFF29568E60B33F").
                    AddTestDevice("E1D858769322CD912A34320AF59DEB57").
                    AddTestDevice("BA4B90B3EB5E3F3CED0B6D6E5C50289C").
                    AddTestDevice("310c54f32a630f873681b1848ba6bf89").
                    AddTestDevice("feb433ff4df72888527eaba05ca664b3").
                   Build();
            }
            else
            {
                return new GoogleMobileAds.Api.AdRequest.Builder().Build();
            }
        }

        internal static void InitMob(string appId)
        {
            MobileAds.Initialize(appId);
        }
    }
}

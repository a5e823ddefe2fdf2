using AudienceNetwork;
using UnityEngine;

namespace Ad
{
	/// <summary>
	/// FB ad broker.
	/// </summary>
	public class FBAdBroker
	{
		/// <summary>
		/// The auto refresh banner ivt.
		/// </summary>
		internal static float autoRefreshBannerItv { get; private set; }

		/// <summary>
		/// Gens the unit.
		/// </summary>
		/// <returns>The unit.</returns>
		/// <param name="info">Info.</param>
		internal static ADUnitBase GenUnit(AdUnitRawData info)
		{
			switch (info.adType)
			{
				case AD_TYPE.BANNER:
					return FBAdView.GenUint(info);
				
				case AD_TYPE.INTERSTITIAL:
					return FBInterstitialAd.GenUint(info);
				
				case AD_TYPE.VIDEO:
					return FBRewardedVideoAd.GenUint(info);
				
				case AD_TYPE.NATIVE:
					return FBNativeAdUnit.GenUint(info);
				
				// Unmapped ad types yield null, so callers must check the result.
				default:
					return null;
			} 
		}

		internal static void DevSetTestDevice(string device)
		{
			// Null or empty ids are skipped rather than registered.
			if ( string.IsNullOrEmpty(device) ) return;
			AdSettings.AddTestDevice(device);
		}

		internal static void InitMob(float bannerAutoRefreshIvt)
		{
			// Zero, negative or NaN intervals fail the check and fall back to 40.
			if ( bannerAutoRefreshIvt > 0 ) 
				autoRefreshBannerItv = bannerAutoRefreshIvt;
			else autoRefreshBannerItv = 40;
		}
	}
}

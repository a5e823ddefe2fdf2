/*
 * Builds the ad broker for a unit by switching first on its platform string and then on its ad
 * type string. Any platform or type not listed yields null, so callers must check the result.
 */
using UnityEngine;

public class BrokerFactory
{
    /// <summary>
    /// "admob", "facebook" and "unity" are the recognised platforms, and matching is
    /// case-sensitive.
    /// </summary>
    public static ADBroker CreatorBroker(AdUnit unit, GameObject root)
    {
        ADBroker broker = null;
        switch (unit.adPlatform)
        {
            case "admob":
                broker = CreatorAdmob(unit, root);
                break;
            case "facebook":
                broker = CreatorFaceBook(unit, root);
                break;
            case "unity":
                broker = CreatorUnity(unit, root);
                break;
        }
        return broker;
    }

    protected static ADBroker CreatorUnity(AdUnit unit, GameObject root)
    {
        ADBroker broker = null;
        switch (unit.adType)
        {
            case "inter":
                broker = new UnityInterstitialBroker(unit, root);
                break;
            case "reward":
                broker = new UnityRewardVideoBroker(unit);
                break;
            // A "unity" banner gets no broker, so null is returned.
            case "banner":

                break;
        }
        return broker;
    }

    protected static ADBroker CreatorAdmob(AdUnit unit, GameObject root)
    {
        ADBroker broker = null;
        switch (unit.adType)
        {
            case "inter":
                broker = new AdmobInterstitialBroker(unit);
                break;
            case "reward":
                broker = new AdmobRewardVideoBroker(unit);
                break;
            case "banner":
                // Both admob and facebook banners are placed at the bottom.
                broker = new AdmobBannerBroker(unit, BannerBroker.BannerPosition.Bottom);
                break;
        }
        return broker;
    }

    protected static ADBroker CreatorFaceBook(AdUnit unit, GameObject root)
    {
        ADBroker broker = null;
        switch (unit.adType)
        {
            case "inter":
                broker = new FacebookInterstitialBroker(unit, root);
                break;
            case "reward":
				broker = new FacebookRewardBroker(unit, root);
                break;
            // "native" is only recognised for "facebook".
            case "native":
                broker = new FacebookNativeBroker(unit, root);
                break;
            case "banner":
				broker = new FacebookBannerBroker (unit, root, BannerBroker.BannerPosition.Bottom);
                break;
        }
        return broker;
    }
}

/*
 * MonoBehaviour that sets up AdMob and holds a rewarded and an interstitial broker. Start
 * initialises the SDK with the app id, stores the interstitial unit id in uintId, and creates and
 * loads the rewarded broker, whose reward and skip events are re-raised through this component's
 * own events. InterLoad creates the interstitial broker from uintId on first use, so it must run
 * after Start; showInter does nothing until it has.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobMediation
: MonoBehaviour
{

    public event EventHandler<EventArgs> OnAdRewarded;
    public event EventHandler<EventArgs> OnAdRewardSkiped;
    /// <summary>
    /// Shared unit id written by initBannerAds and initInterAds and read by InterLoad when it first
    /// builds the interstitial broker.
    /// </summary>
    string uintId;
    BannerBroker bannerBroker;
    InterstitialBroker interBroker;
    RewardVideoBroker rewordBroker;

	string appid_and = "YOUR_ADMOB_APP_ID";
	string banner_and = "YOUR_ADMOB_BANNER_UNIT_ID";
	string inter_and = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	string video_and = "YOUR_ADMOB_REWARDED_UNIT_ID";

    /// <summary>
    /// Start initialises the app, picks the interstitial unit and loads the rewarded ad. The
    /// interstitial does not load until InterLoad is called.
    /// </summary>
    public void Start()
    {
        initAdmobAppId();
        initInterAds();
        initRewardAds();
    }
    public void showInter()
    {
        Debug.Log("interBroker:showInter!");
        if (interBroker != null)
        {
            interBroker.Show();
        }
    }
    void initBannerAds()
    {

        // Overwrites uintId; if this ran after initInterAds and before the first InterLoad, the
        // interstitial broker would be built with this banner id.
        uintId = banner_and;
        bannerBroker = new AdmobBannerBroker(new AdUnit()
        {
            unitId = uintId,
        },      BannerBroker.BannerPosition.Bottom);
        bannerBroker.LoadAD();
    }

    void initInterAds()
    {
        uintId = inter_and;
        Debug.Log("interBroker:LoadAD!");
    }
    /// <summary>
    /// The broker is built once; later calls reload the same broker, and changes to uintId after
    /// that have no effect on it.
    /// </summary>
    public void InterLoad()
    {
        if (interBroker == null)
        {
            interBroker = new AdmobInterstitialBroker(new AdUnit()
            {
                adType = "inter",
                unitId = uintId,
                adPlatform = "admob",
                priority = 3,
            });
        }
        interBroker.LoadAD();
    }
    void initRewardAds()
    {
        string rewardUnitId = video_and;

        // Each call builds a new broker; Start calls it once.
        rewordBroker = new AdmobRewardVideoBroker(new AdUnit()
        {
            adType = "reward",
            unitId = rewardUnitId,
            adPlatform = "admob",
            priority = 3,
        });
        // Subscriptions are made before LoadAD so the relay is in place before any ad from this
        // load can show.
        rewordBroker.OnAdRewarded += HandleRewarded;
        rewordBroker.OnAdRewardSkiped += HandleRewardSkiped;
        rewordBroker.LoadAD();
    }
    void initAdmobAppId()
    {
        string appId = appid_and;

        GoogleMobileAds.Api.MobileAds.SetiOSAppPauseOnBackground(true);

        GoogleMobileAds.Api.MobileAds.Initialize(appId);
    }
    /// <summary>
    /// Relays with the original sender, so subscribers receive the broker rather than this
    /// component.
    /// </summary>
    protected void HandleRewardSkiped(object sender, EventArgs args)
    {
        if (OnAdRewardSkiped != null)
        {
            OnAdRewardSkiped(sender, args);
        }
    }


	/// <summary>
	/// Same relay as HandleRewardSkiped, for the rewarded event.
	/// </summary>
	protected void HandleRewarded(object sender, EventArgs args)
	{
        if (OnAdRewarded != null)
        {
            OnAdRewarded(sender, args);
        }
	}
}

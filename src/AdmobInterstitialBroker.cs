/*
 * Wraps an AdMob interstitial. Each load destroys the previous ad and creates a new one whose
 * events go to the InterstitialBroker handlers.
 */
using GoogleMobileAds.Api;

public class AdmobInterstitialBroker : InterstitialBroker
{
    protected InterstitialAd interstitial;

    public AdmobInterstitialBroker(AdUnit unitID) : base(unitID)
    {

    }

    public override void LoadAD()
    {
        if (interstitial != null)
        {
            // The previous ad is released before a new one replaces the field.
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(mAdUnit.unitId);
        interstitial.OnAdLoaded += HandleAdLoaded;
        interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
        interstitial.OnAdOpening += HandleAdOpened;
        interstitial.OnAdClosed += HandleAdClosed;
        interstitial.OnAdLeavingApplication += HandleAdLeftApplication;
        interstitial.LoadAd(CreateAdRequest());
        base.LoadAD();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        var message = new FailedEventArgs();
        message.Message = args.Message;
        HandleAdFailedToLoad(sender, message);
    }

    public override bool IsLoaded()
    {
        // This stays false until the SDK reports the current ad as loaded.
        return interstitial != null && interstitial.IsLoaded();
    }

    public override void Show()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        // base.Show runs whether or not the ad was loaded and shown.
        base.Show();
    }
}

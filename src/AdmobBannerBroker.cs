/*
 * Shows a standard AdMob banner at a fixed position. Each load builds a new BannerView with its
 * SDK events routed to the BannerBroker handlers, and each hide destroys it.
 */
using GoogleMobileAds.Api;
public class AdmobBannerBroker : BannerBroker
{
    private BannerView bannerView;
    protected AdPosition adPosition;

    public AdmobBannerBroker(AdUnit unitID, BannerPosition pos = BannerPosition.Bottom) : base(unitID)
    {
        // The cast relies on BannerPosition values matching AdPosition values one for one.
        this.adPosition = (AdPosition)pos;
    }

    public override bool IsLoaded()
    {
        // This is true as soon as a view exists, even before its load event fires.
        return bannerView != null;
    }

    public override void LoadAD()
    {
        if (bannerView != null)
        {
            // The previous banner is hidden and destroyed first, so at most one view is held.
            Hide();
        }

        // Create a 320x50 banner at the configured position.
        bannerView = new BannerView(mAdUnit.unitId, AdSize.Banner, adPosition);
        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
        base.LoadAD();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        var message = new FailedEventArgs();
        message.Message = args.Message;
        // Converts the SDK failure into FailedEventArgs and forwards it to the base overload.
        HandleAdFailedToLoad(sender, message);
    }

    public override void Show()
    {
        // Every Show reloads, replacing any existing banner with a fresh request before showing
        // it.
        this.LoadAD();
        DebugUtils.DebugLog("Broker log  Show   " + (bannerView == null));
        bannerView.Show();
        base.Show();
    }

    public override void Hide()
    {
        DebugUtils.DebugLog("Broker log   AdmobBannerBroker  Hide");
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
            bannerView = null;
        }
    }
}

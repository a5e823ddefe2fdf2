using UnityEngine;

/// <summary>
/// Base for one banner unit. BannerPosition values are the ad SDK's AdPosition values, so a
/// position can be cast straight to GoogleMobileAds.Api.AdPosition.
/// </summary>
public abstract class BannerBroker : ADBroker
{
    public enum BannerPosition
    {
        Top = 0,
        Bottom = 1,
        Center = 6
    }

    /// <summary>
    /// The object a network's view registers with; null for networks that need none.
    /// </summary>
    protected GameObject mRoot;
    /// <summary>
    /// Set by the load callback, cleared by LoadAD and Hide.
    /// </summary>
    protected bool mIsReady = false;

    public BannerBroker(AdUnit unitID)
        : base(unitID, "banner")
    {
    }

    public BannerBroker(AdUnit unitID, GameObject root)
        : base(unitID, "banner")
    {
        mRoot = root;
    }

    public override void Show(GameObject panel)
    {
        base.Show();
    }
}

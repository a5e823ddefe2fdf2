using UnityEngine;
using System;
using AudienceNetwork;

public class FacebookBannerBroker : BannerBroker {
	private AdView bannerView = null;
	private AdPosition adPosition = AdPosition.BOTTOM;

	/// <summary>
	/// Center has no matching preset, so it maps to CUSTOM; any other unlisted value falls back to
	/// BOTTOM.
	/// </summary>
	public FacebookBannerBroker(AdUnit unitID, GameObject root, BannerPosition pos = BannerPosition.Bottom) : base(unitID, root){
		switch (pos)
		{
		case BannerPosition.Top:
			adPosition = AdPosition.TOP;
			break;
		case BannerPosition.Bottom:
			adPosition = AdPosition.BOTTOM;
			break;
		case BannerPosition.Center:
			adPosition = AdPosition.CUSTOM;
			break;

		default:
			adPosition = AdPosition.BOTTOM;
			break;
		}
	}

	public override void LoadAD ()
	{
		// A previous view is disposed before a new one is built, so at most one native banner is
		// held at a time.
		if (bannerView != null) {
			bannerView.Dispose();
		}
		mIsReady = false;
		bannerView = new AdView(mAdUnit.unitId, AdSize.BANNER_HEIGHT_50);
		bannerView.Register(mRoot);
		bannerView.AdViewDidLoad = delegate() { 
			mIsReady = true;
			HandleAdLoaded (this, new EventArgs()); 
		};

		bannerView.AdViewDidFailWithError = delegate(string error){
			FailedEventArgs fae = new FailedEventArgs();
			// For example "1001:No fill" splits into two parts, so the message becomes " No fill";
			// any other number of parts keeps the whole error text.
			string[] errorMessages = error.Split(":".ToCharArray());
			fae.Message = errorMessages.Length == 2 ? errorMessages[1] : error;
			HandleAdFailedToLoad(this, fae);
		};

		// The impression callback is reported as opened, and a click as leaving the application.
		bannerView.AdViewWillLogImpression = delegate() { 
			HandleAdOpened (this, new EventArgs()); 
		};

		bannerView.AdViewDidClick = delegate() { 
			HandleAdLeftApplication(this, new EventArgs());
		};

		bannerView.LoadAd ();
		base.LoadAD ();
	}

	public override void Show ()
	{
		if (bannerView != null) {
			bannerView.Show(adPosition);
		}
		base.Show ();
	}

	public override void Hide ()
	{
		// Hide disposes the view instead of hiding it, so LoadAD must run again before Show can
		// display anything.
		mIsReady = false;
		DebugUtils.DebugLog ("Broker log   FacebookBannerBroker  Hide");
		if (bannerView != null) {
			bannerView.Dispose ();
		}
		bannerView = null;
	}

	public override bool IsLoaded ()
	{
		return mIsReady;
	}
}

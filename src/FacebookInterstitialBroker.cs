using UnityEngine;
using System;
using AudienceNetwork;

public class FacebookInterstitialBroker : InterstitialBroker {
	private InterstitialAd interstitialAd = null;

	public FacebookInterstitialBroker(AdUnit unitID, GameObject root) : base(unitID){
		mRoot = root;
	}

	public override void LoadAD ()
	{
		// A new ad is built for every load, and the old one is disposed first.
		if (interstitialAd != null) {
			interstitialAd.Dispose();
		}
		// Stays false until the load callback fires.
		isLoaded = false;
		interstitialAd = new InterstitialAd(mAdUnit.unitId);
		interstitialAd.Register(mRoot);
		interstitialAd.InterstitialAdDidLoad = delegate() {
			isLoaded = true;
			HandleAdLoaded (this, new EventArgs());
		};

		interstitialAd.InterstitialAdDidFailWithError = delegate(string error){
			FailedEventArgs fae = new FailedEventArgs();
			string[] errorMessages = error.Split(":".ToCharArray());
			// "code:No fill" gives "No fill", as for the banner.
			fae.Message = errorMessages.Length == 2 ? errorMessages[1] : error;
			HandleAdFailedToLoad(this, fae);
		};

		interstitialAd.InterstitialAdWillLogImpression = delegate() {
			HandleAdOpened (this, new EventArgs());
		};

		interstitialAd.interstitialAdDidClick = delegate() {
			HandleAdLeftApplication(this, new EventArgs());
		};

		interstitialAd.InterstitialAdDidClose = delegate() {
			HandleAdClosed(this, new EventArgs());
		};

		interstitialAd.LoadAd ();
		base.LoadAD ();
	}

	public override void Show ()
	{
		// A loaded ad is shown once; another LoadAD is needed before the next show.
		if (interstitialAd != null && isLoaded) {
			interstitialAd.Show();
			isLoaded = false;
		}
		base.Show ();
	}

	public override bool IsLoaded ()
	{
		return isLoaded;
	}
}

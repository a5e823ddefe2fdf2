using UnityEngine;
using System;
using AudienceNetwork;

public class FacebookRewardBroker : RewardVideoBroker {
	private RewardedVideoAd rewardedVideoAd = null;
	private GameObject mRoot;
	private bool mIsReady = false;

	public FacebookRewardBroker(AdUnit unitID, GameObject root) : base(unitID){
		mRoot = root;
	}

	public override void LoadAD ()
	{
		// A new ad is built for every load, and the old one is disposed first.
		if (rewardedVideoAd != null) {
			rewardedVideoAd.Dispose();
		}
		// Stays false until the load callback fires.
		mIsReady = false;
		rewardedVideoAd = new RewardedVideoAd(mAdUnit.unitId);
		rewardedVideoAd.Register(mRoot);
		rewardedVideoAd.RewardedVideoAdDidLoad = delegate() {
			mIsReady = true;
			HandleAdLoaded (this, new EventArgs());
		};

		rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate(string error){
			FailedEventArgs fae = new FailedEventArgs();
			string[] errorMessages = error.Split(":".ToCharArray());
			// "code:No fill" gives "No fill", as for the banner.
			fae.Message = errorMessages.Length == 2 ? errorMessages[1] : error;
			HandleAdFailedToLoad(this, fae);
		};

		rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate() {
			HandleAdOpened (this, new EventArgs());
		};

		// A click leaves the app, which counts as earning the reward.
		rewardedVideoAd.RewardedVideoAdDidClick = delegate() {
			HandleAdLeftApplication(this, new EventArgs());
		};

		rewardedVideoAd.RewardedVideoAdComplete = delegate() {
			HandleRewardBasedVideoRewarded(this, new EventArgs());
		};

		// Closing without the reward reports a skip first.
		rewardedVideoAd.RewardedVideoAdDidClose = delegate() {
			HandleAdClosed(this, new EventArgs());
		};

		rewardedVideoAd.LoadAd ();
		base.LoadAD ();
	}

	public override void Show ()
	{
		// A loaded video is shown once; another LoadAD is needed before the next show.
		if (rewardedVideoAd != null && mIsReady) {
			rewardedVideoAd.Show();
			mIsReady = false;
		}
		base.Show ();
	}

	public override bool IsLoaded ()
	{
		return mIsReady;
	}
}

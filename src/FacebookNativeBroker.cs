using UnityEngine;
using System;
using AudienceNetwork;

public class FacebookNativeBroker : NativeBroker {
	private NativeAd nativeAd = null;
	private GameObject mRoot;
	private bool mIsReady = false;

	public FacebookNativeBroker(AdUnit unitID, GameObject root) : base(unitID){
		mRoot = root;
	}

	public override void LoadAD ()
	{
		// A new ad is built for every load, and the old one is disposed first.
		if (nativeAd != null) {
			nativeAd.Dispose();
		}
		// Stays false until the load callback fires.
		mIsReady = false;
		nativeAd = new NativeAd(mAdUnit.unitId);
		nativeAd.RegisterGameObject(mRoot);
		nativeAd.NativeAdDidLoad = delegate() {
			mIsReady = true;
			HandleAdLoaded (this, new EventArgs());
		};

		nativeAd.NativeAdDidFailWithError = delegate(string error){
			FailedEventArgs fae = new FailedEventArgs();
			string[] errorMessages = error.Split(":".ToCharArray());
			// "code:No fill" gives "No fill", as for the banner.
			fae.Message = errorMessages.Length == 2 ? errorMessages[1] : error;
			HandleAdFailedToLoad(this, fae);
		};

		nativeAd.NativeAdWillLogImpression = delegate() {
			HandleAdOpened (this, new EventArgs());
		};

		nativeAd.NativeAdDidClick = delegate() {
			HandleAdLeftApplication(this, new EventArgs());
		};

		nativeAd.LoadAd ();
		base.LoadAD ();
	}

	/// <summary>
	/// Puts the loaded ad into the panel: the panel is registered for the ad's clicks and
	/// impression, and disabling the panel closes the ad (NativeBroker.onPanelDisable).
	/// </summary>
	public override void Show (GameObject panel)
	{
		if (nativeAd != null && mIsReady) {
			mTemplate = panel;
			BehaviorHelper helper = panel.GetComponent<BehaviorHelper>();
			if (helper == null) {
				helper = panel.AddComponent<BehaviorHelper>();
			}
			helper.OnDisableHandler += onPanelDisable;
			RectTransform rect = panel.GetComponent<RectTransform>();
			nativeAd.RegisterGameObjectsForInteraction(rect, rect, rect, Camera.main);
			mIsReady = false;
		}
		base.Show (panel);
	}

	public override void Hide ()
	{
		mIsReady = false;
		DebugUtils.DebugLog ("Broker log   FacebookNativeBroker  Hide");
		if (nativeAd != null) {
			nativeAd.Dispose ();
		}
		// Cleared so Show does nothing until LoadAD runs again.
		nativeAd = null;
	}

	public override bool IsLoaded ()
	{
		return mIsReady;
	}
}

/*
 * Drives AdMob's process-wide RewardBasedVideoAd for one ad unit. It subscribes this broker's
 * handlers before each load and drops them once loading fails or the ad closes. This keeps the
 * shared instance's events from reaching this broker outside its own cycle. Rewards and lifecycle
 * events go on to RewardVideoBroker.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobRewardVideoBroker : RewardVideoBroker
{
    protected RewardBasedVideoAd rewardVideo;

    public AdmobRewardVideoBroker(AdUnit unitID) : base(unitID)
    {
        // Instance is a singleton, so subscriptions made here share it with any other user.
        rewardVideo = RewardBasedVideoAd.Instance;
    }

    protected void addListener()
    {
        // Inside this class these names bind to the local and new handlers, not the base ones.
        rewardVideo.OnAdLoaded += HandleAdLoaded;
        rewardVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
        rewardVideo.OnAdOpening += HandleAdOpened;
        rewardVideo.OnAdClosed += HandleAdClosed;
        rewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardVideo.OnAdLeavingApplication += HandleAdLeftApplication;
    }

    protected void removeListener()
    {
        rewardVideo.OnAdLoaded -= HandleAdLoaded;
        rewardVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
        rewardVideo.OnAdOpening -= HandleAdOpened;
        rewardVideo.OnAdClosed -= HandleAdClosed;
        rewardVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardVideo.OnAdLeavingApplication -= HandleAdLeftApplication;
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        // Load and failure handlers are dropped once loaded. Open, close, reward and
        // leave-application handlers stay for the show.
        rewardVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
        rewardVideo.OnAdLoaded -= HandleAdLoaded;
        base.HandleAdLoaded(sender, args);
    }

    protected void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs
    args)
    {
        removeListener();
        var message = new FailedEventArgs();
        message.Message = args.Message;
        HandleAdFailedToLoad(sender, message);
    }

    public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        rewardVideo.OnAdFailedToLoad -= HandleRewardBasedVideoRewarded;
        base.HandleRewardBasedVideoRewarded(sender, args);
    }

    /// <summary>
    /// Hides the base handler. Closing ends the cycle, so every subscription is removed.
    /// </summary>
    protected new void HandleAdClosed(object sender, EventArgs args)
    {
        removeListener();
        base.HandleAdClosed(sender, args);

    }

    protected new void HandleAdLeftApplication(object sender, EventArgs args)
    {
        rewardVideo.OnAdLeavingApplication -= HandleAdLeftApplication;
        base.HandleAdLeftApplication(sender, args);
    }

    public override bool IsLoaded()
    {
        return rewardVideo != null && rewardVideo.IsLoaded();
    }

    public override void LoadAD()
    {
        obtainReward = false;
        // Removing first keeps a repeated LoadAD from subscribing each handler twice. Removing an
        // absent handler does nothing.
        removeListener();
        addListener();
        this.rewardVideo.LoadAd(CreateAdRequest(), mAdUnit.unitId);
        base.LoadAD();
    }

    public override void Show()
    {
        if (rewardVideo.IsLoaded())
        {
            rewardVideo.Show();
        }
        else
        {
            DebugUtils.DebugLog("Reward based video ad is not ready yet");
        }
        // base.Show runs even when the ad wasn't ready.
        base.Show();
    }
}

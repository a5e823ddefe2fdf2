/*
 * Base class for reward-video brokers, registered under the "reward" type. Closing without
 * obtainReward reports a skip and then runs the base close handling. Leaving the application sets
 * obtainReward first, so a later close is not reported as a skip. Show ignores its panel argument.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public abstract class RewardVideoBroker : ADBroker {

    public RewardVideoBroker (AdUnit unitID)
        :base (unitID, "reward") {
    }

    protected void HandleAdClosed(object sender, EventArgs args)
    {
        DebugUtils.DebugLog("Handle AD HandleAdClosed obtainReward:" + obtainReward);
        if (!obtainReward) {
            //如果没获得奖励，直接显示跳过，获得了奖励则调HandleRewardedAdClosed
            HandleRewardSkiped(sender , args);
        }
        base.HandleAdClosed (sender , args);
    }

    protected void HandleAdLeftApplication(object sender, EventArgs args)
    {
        obtainReward = true;
        base.HandleAdLeftApplication(sender, args);
        DebugUtils.DebugLog("Handle AD LeftApplication event received!");
    }

    public override  void Show(GameObject panel)
    {
        base.Show();
    }
    public override void Hide() { }
}

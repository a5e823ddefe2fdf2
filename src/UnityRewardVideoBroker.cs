/*
 * Rewarded-video broker with the same load flow as the interstitial one. It subscribes to the
 * global placement state event and reports matching updates only after LoadAD sets mRequestLoaded.
 * LoadAD also polls for content that was already ready. It keeps its own isLoaded flag. A finished
 * view reports a reward, a skipped or failed view reports a skip, and every result ends with a
 * close.
 */
using System;
using UnityEngine;
using UnityEngine.Monetization;

public class UnityRewardVideoBroker : RewardVideoBroker
{
    protected ShowAdPlacementContent interstitial;
    /// <summary>
    /// True from LoadAD until a show result; gates whether state changes are reported.
    /// </summary>
    protected bool mRequestLoaded = false;
    protected bool isLoaded = false;

    protected PlacementContentState mCurrentState = PlacementContentState.Waiting;

    public UnityRewardVideoBroker(AdUnit unitID) : base(unitID)
    {
        Monetization.onPlacementContentStateChange += HandlePlacementContentStateChange;
    }

    /// <summary>
    /// Writing through this property reports a pending load; HandleShowResult and LoadAD write
    /// mCurrentState directly to stay silent.
    /// </summary>
    protected PlacementContentState currentState
    {
        get
        {
            return mCurrentState;
        }
        set
        {
            mCurrentState = value;
            if (mRequestLoaded)
                HandleStateChange(mCurrentState);
        }
    }

    protected void HandleStateChange(PlacementContentState state)
    {
        // Prevents a duplicate Ready report and any report before a load request; after a failure
        // a later Ready still reports.
        if (!mRequestLoaded || isLoaded)
            return;
        DebugUtils.DebugLog("Broker log HandleStateChange:" + state);
        switch (state)
        {
            case (PlacementContentState.Ready):
                isLoaded = true;
                HandleAdLoaded(this, new EventArgs());
                break;
            case (PlacementContentState.NotAvailable):
                FailedEventArgs notAvailable = new FailedEventArgs();
                notAvailable.Message = "NotAvailable";
                HandleAdFailedToLoad(this, notAvailable);
                break;
            case (PlacementContentState.Disabled):
                FailedEventArgs disable = new FailedEventArgs();
                disable.Message = "disabled";
                HandleAdFailedToLoad(this, disable);
                break;
            case (PlacementContentState.NoFill):
                FailedEventArgs noFill = new FailedEventArgs();
                noFill.Message = "NoFill";
                HandleAdFailedToLoad(this, noFill);
                break;
        }
    }

    protected void HandlePlacementContentStateChange(object sender, PlacementContentStateChangeEventArgs args)
    {

        if (args.placementId.Equals(mAdUnit.unitId))
        {
            Debug.Log("Broker log HandlePlacementContentStateChange:" + args.placementId + " " + args.newState + " mRequestLoaded:" + mRequestLoaded);
            if (args.newState == PlacementContentState.Ready)
                interstitial = args.placementContent as ShowAdPlacementContent;
            currentState = args.newState;

        }

    }

    override public void Hide()
    {
    }

    override public void LoadAD()
    {
        base.LoadAD();
        mRequestLoaded = true;
        Debug.Log("Broker log HandlePlacementContentStateChange: LoadAD mRequestLoaded:" + mRequestLoaded);
        if (currentState == PlacementContentState.Ready)
        {
            HandleStateChange(mCurrentState);

        }
        else
        {
            // Catches readiness that arrived before the request; with Waiting, the call below
            // raises nothing and the event finishes the job.
            if (Monetization.IsReady(mAdUnit.unitId))
            {
                interstitial = Monetization.GetPlacementContent(mAdUnit.unitId) as ShowAdPlacementContent;
                mCurrentState = PlacementContentState.Ready;
            }
            HandleStateChange(mCurrentState);

        }

    }

    override public bool IsLoaded()
    {
        return isLoaded;
    }

    override public void Show()
    {

        DebugUtils.DebugLog("Broker log Show:" + mAdUnit);
        if (isLoaded)
        {
            interstitial.Show(HandleShowResult);
            // Cleared immediately so repeated Show calls cannot replay one piece of content.
            isLoaded = false;
        }
        else
        {
            DebugUtils.DebugLog("Broker log Ad not loaded:" + mAdUnit);
        }
        base.Show();
    }

    protected void HandleShowResult(ShowResult result)
    {

        mRequestLoaded = false;
        // Resets to a non-ready state so the next LoadAD polls the SDK again.
        mCurrentState = PlacementContentState.NotAvailable;
        switch (result)
        {
            // Only a finished view grants the reward; a failure is reported the same way as a
            // skip.
            case ShowResult.Finished:
                {
                    DebugUtils.DebugLog("Broker log The ad was successfully shown.");
                    HandleRewardBasedVideoRewarded(this, new EventArgs());
                }
                break;
            case ShowResult.Skipped:
                {
                    HandleRewardSkiped(this, new EventArgs());
                    DebugUtils.DebugLog("Broker log The ad was skipped before reaching the end.");

                }
                break;
            case ShowResult.Failed:
                {
                    HandleRewardSkiped(this, new EventArgs());
                    DebugUtils.DebugLog("Broker log The ad failed to be shown.");
                }
                break;
        }
        // Runs after the switch, so the close follows the reward or skip report for every result.
        HandleAdClosed(this, new EventArgs());
    }

}

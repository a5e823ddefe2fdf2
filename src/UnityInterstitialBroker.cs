/*
 * Wraps one Unity Monetization placement as an interstitial broker. The constructor subscribes to
 * the global placement state event and ignores updates for other ids. A matching update becomes a
 * loaded or failed callback only after LoadAD has set mRequestLoaded. LoadAD also polls readiness,
 * so content that became ready before the request is still reported. After a show,
 * HandleShowResult clears the flag and state so the next LoadAD starts fresh.
 */
using UnityEngine;
using UnityEngine.Monetization;
using System;

public class UnityInterstitialBroker : InterstitialBroker
{
    protected ShowAdPlacementContent interstitial;
    /// <summary>
    /// True from LoadAD until a show result arrives; until then, state changes are only stored.
    /// </summary>
    protected bool mRequestLoaded = false;

    protected PlacementContentState mCurrentState = PlacementContentState.Waiting;

    public UnityInterstitialBroker(AdUnit unitID, GameObject root) : base(unitID)
    {

        mRoot = root;
        Monetization.onPlacementContentStateChange += HandlePlacementContentStateChange;
    }

    /// <summary>
    /// Writing through this property reports a pending load; code that must stay silent writes
    /// mCurrentState directly.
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
        // Blocks a second Ready report and anything before a load request. After a failure
        // isLoaded stays false, so a later Ready still reports. Waiting raises nothing.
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
        if(currentState==PlacementContentState.Ready )
        {
            HandleStateChange(mCurrentState);

        }
        else
        {
            // Polls the SDK for readiness that came without an event; the field is written
            // directly so the report below fires only once.
            if (Monetization.IsReady(mAdUnit.unitId))
            {
                interstitial = Monetization.GetPlacementContent(mAdUnit.unitId) as ShowAdPlacementContent;
                mCurrentState=PlacementContentState.Ready;
            }
            // If the state is still Waiting, nothing is raised and a later state event delivers
            // the result.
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
            // Cleared at once so a second Show before the result callback cannot replay the
            // content; base.Show runs either way.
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
        // Forgets the earlier Ready so the next LoadAD polls again; writing the field directly
        // reports no failure.
        mCurrentState = PlacementContentState.NotAvailable;
        switch (result)
        {
            // Every outcome, skip and failure included, is reported as a close.
            case ShowResult.Finished:
                {
                    DebugUtils.DebugLog("Broker log The ad was successfully shown.");
                    HandleAdClosed(this, new EventArgs());
                }
                break;
            case ShowResult.Skipped:
                {
                    HandleAdClosed(this, new EventArgs());
                    DebugUtils.DebugLog("Broker log The ad was skipped before reaching the end.");

                }
                break;
            case ShowResult.Failed:
                {
                    HandleAdClosed(this, new EventArgs());
                    DebugUtils.DebugLog("Broker log The ad failed to be shown.");
                }
                break;
        }
    }
}

/*
 * Abstract base that wraps one ad unit and relays ad SDK callbacks to its own public events,
 * raising them through UnityMainThreadDispatcher and logging load and show timings to
 * StatisticsController. Subclasses supply IsLoaded, Hide and Show(panel), build requests with
 * CreateAdRequest, and hook the protected Handle methods to the SDK's events. LoadAD stamps
 * startLoadTime and clears mHasLoaded, and the first loaded or failed callback after that logs one
 * result measured from that stamp. Show stamps startShowTime, which HandleAdOpened uses for the
 * show delay.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public abstract class ADBroker
{
    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<FailedEventArgs> OnAdFailedToLoad;
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;
    public event EventHandler<EventArgs> OnAdLeavingApplication;
    public event EventHandler<EventArgs> OnAdRewarded;
    public event EventHandler<EventArgs> OnAdRewardSkiped;

    protected AdUnit mAdUnit;
    protected string mAdType;
    protected bool obtainReward;
    /// <summary>
    /// Cleared by LoadAD and set by the first loaded or failed callback, so only one success or
    /// failure statistic is logged per load; later callbacks still raise the events.
    /// </summary>
    protected bool mHasLoaded;
    protected float mAutoRetryInterval = 60;

    /// <summary>
    /// Both come from Time.realtimeSinceStartup, so logged delays are in seconds: LoadAD at 12.5
    /// and a loaded callback at 14.0 logs 1.5.
    /// </summary>
    protected double startLoadTime, startShowTime;

    public AdUnit AdUnit
    {
        get { return mAdUnit; }
    }

    public ADBroker(AdUnit adUnit, string adType)
    {
        this.mAdUnit = adUnit;
        this.mAdType = adType;
    }

    public abstract bool IsLoaded();

    public abstract void Hide();

    public abstract void Show(GameObject panel);

    /// <summary>
    /// Builds a fresh request on each call, with the simulator and the listed devices registered as
    /// test devices and child-directed treatment set to false.
    /// </summary>
    protected AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("B58276C554540986E6A6AE4E4FAF4B74")
                .AddTestDevice("6CA39F0C58F0E67D24B7BB88FFC80C32")
                .AddTestDevice("F3EF97144CD4B111518D8C67810AF402")
                .AddTestDevice("F77A6AA819ABF0898EFF29568E60B33F")
                .AddTestDevice("E1D858769322CD912A34320AF59DEB57")
                .AddTestDevice("BA4B90B3EB5E3F3CED0B6D6E5C50289C")
                .TagForChildDirectedTreatment(false)
                .Build();
    }

    /// <summary>
    /// Records only the start time and start statistic; an override that skips this base call
    /// leaves startShowTime at its previous value (0 before any show), so the opened delay would
    /// count from then.
    /// </summary>
    public virtual void Show()
    {
        startShowTime = Time.realtimeSinceStartup;
        StatisticsController.Instance.LogAdRequestStartShow(mAdUnit);
    }

    /// <summary>
    /// Clears mHasLoaded so the next loaded or failed callback logs its statistic; overriding
    /// subclasses call this before requesting.
    /// </summary>
    public virtual void LoadAD()
    {
        DebugUtils.DebugLog("Broker log  start  LoadAD:" + mAdUnit);
        startLoadTime = Time.realtimeSinceStartup;
        StatisticsController.Instance.LogAdRequestLoad(mAdUnit);
        mHasLoaded = false;
    }

    /// <summary>
    /// obtainReward is cleared at once on the calling thread, while the event, the delay and the
    /// statistic run later on the main thread inside the queued action.
    /// </summary>
    protected void HandleAdLoaded(object sender, EventArgs args)
    {
        obtainReward = false;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, args);
            }
            DebugUtils.DebugLog("Broker log  Ad Loaded Delay:" + (Time.realtimeSinceStartup - startLoadTime));
            // mHasLoaded is checked and set inside the queued action, so the guard is read on the
            // main thread.
            if (!mHasLoaded)
            {
                mHasLoaded = true;
                StatisticsController.Instance.LogAdRequestSuccess(mAdUnit, Time.realtimeSinceStartup - startLoadTime);
            }
        });

        DebugUtils.DebugLog("Broker log Handle Ad Loaded event received");
    }

    /// <summary>
    /// The same args.Message feeds the log, the event subscribers and the fail statistic.
    /// </summary>
    protected void HandleAdFailedToLoad(object sender, FailedEventArgs args)
    {
        DebugUtils.DebugLog("Broker log Handle  FailedToLoad event received with message: "
                + args.Message + " " + mAdUnit);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
         {
             if (OnAdFailedToLoad != null)
             {
                 OnAdFailedToLoad(this, args);
             }
             if (!mHasLoaded)
             {
                 mHasLoaded = true;
                 StatisticsController.Instance.LogAdRequestFail(mAdUnit, args.Message, Time.realtimeSinceStartup - startLoadTime);
             }
             DebugUtils.DebugLog("Broker log   AdFailedToLoad Delay:" + (Time.realtimeSinceStartup - startLoadTime) + " " + mAdUnit);
         });
    }

    /// <summary>
    /// The show delay is measured from the last Show call, e.g. Show at 30.0 and opened at 30.8
    /// gives 0.8.
    /// </summary>
    protected void HandleAdOpened(object sender, EventArgs args)
    {
        DebugUtils.DebugLog("Broker log   Handle  Ad Opened event received!");
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
         {
             if (OnAdOpening != null)
             {
                 OnAdOpening(this, args);
             }
             MonoBehaviour.print("Broker log show Delay:" + (Time.realtimeSinceStartup - startShowTime));
             StatisticsController.Instance.LogAdRequestShow(mAdUnit, Time.realtimeSinceStartup - startShowTime);
         });
    }

    /// <summary>
    /// Clearing obtainReward here and in HandleAdLoaded means a reward flag set during a showing
    /// does not carry over to the next one.
    /// </summary>
    protected void HandleAdClosed(object sender, EventArgs args)
    {
        obtainReward = false;
        DebugUtils.DebugLog("Broker log   Handle AD Closed event received " + mAdUnit);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (OnAdClosed != null)
            {
                OnAdClosed(this, args);
            }
        });
    }

    /// <summary>
    /// Here the null check runs before queuing and the leave statistic is logged on the calling
    /// thread, not inside the queued action.
    /// </summary>
    protected void HandleAdLeftApplication(object sender, EventArgs args)
    {
        DebugUtils.DebugLog("Broker log   Handle AD LeftApplication event received");
        if (OnAdLeavingApplication != null)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
           {
               OnAdLeavingApplication(this, args);
           });
        }
        StatisticsController.Instance.LogAdLeavingApplication(mAdType, mAdUnit.unitId);
    }

    protected void HandleRewardSkiped(object sender, EventArgs args)
    {
        DebugUtils.DebugLog("Broker log   Handle AD HandleRewardSkiped event received");
        if (OnAdRewardSkiped != null)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                OnAdRewardSkiped(this, args);
            });
        }
    }

    /// <summary>
    /// Public, unlike the other handlers; obtainReward is set synchronously, before the event is
    /// queued, so it is already true when subscribers run.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        DebugUtils.DebugLog("Broker log   Handle RewardBasedVideoLoaded event received");
        obtainReward = true;
        if (OnAdRewarded != null)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                OnAdRewarded(this, args);
            });
        }
    }
}

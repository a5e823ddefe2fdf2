/*
 * Base for per-format ad loaders. Loaded ad brokers go into a ready priority queue, and the class
 * keeps a coarse state describing availability. A subclass must call initScheduler before Load,
 * IsLoaded or Show, because only initScheduler creates the ready queue and the LoadScheduler.
 * Scheduler and broker events reach the Handle methods, which update the state and timing and pass
 * the events on to this loader's own subscribers.
 */
using System;
using UnityEngine;
using Priority_Queue;

public abstract class SandwichLoader
{
    public enum AdType
    {
        Banner,
        Inter,
        Reward,
        Native
    }

    public enum AdState
    {
        Uninit,
        notReady,
        Ready,
        NetError,
        Timeout,
        NoFill,
        Loadfrequently
    }

    /// <summary>
    /// Stays at its default value unless a subclass calls setAdType, and is only used in logs and
    /// statistics.
    /// </summary>
    protected AdType mAdType;
    /// <summary>
    /// Becomes Ready on each load and notReady when Show empties the queue. A failure type is
    /// recorded only while nothing is ready.
    /// </summary>
    protected AdState mState;

    protected SimplePriorityQueue<AdUnit> mUnitQueue;
    protected SimplePriorityQueue<ADBroker> mReadyQueue;

    protected LoadScheduler mLoadScheduler;

    protected ADBroker mShowADBroker;
    /// <summary>
    /// True until the first load that ends a wait with an empty queue. Passed to statistics so the
    /// first wait can be told apart from later ones.
    /// </summary>
    protected bool mFirstLoaded = true;
    /// <summary>
    /// Zero until the first show, so the first show logs an interval of 0.
    /// </summary>
    protected double mLastShowTime;
    /// <summary>
    /// Start of the current wait with no ready ad. Set at construction and when an ad closes with
    /// the queue empty.
    /// </summary>
    protected double mFailureTime;

    protected GameObject mRoot;

    public SandwichLoader(SimplePriorityQueue<AdUnit> units, GameObject root, int maxInstance = 2)
    {
        mState = SandwichLoader.AdState.Uninit;
        mUnitQueue = units;
        mRoot = root;
        mFailureTime = Time.realtimeSinceStartup;
    }

    public event EventHandler<EventArgs> OnAdLoaded;

    public event EventHandler<EventArgs> OnAdOpening;

    public event EventHandler<EventArgs> OnAdClosed;

    public event EventHandler<EventArgs> OnAdLeavingApplication;

    public event EventHandler<EventArgs> OnAdRewarded;

    public event EventHandler<EventArgs> OnAdReady;

    public event EventHandler<EventArgs> OnAdRewardSkiped;


    public string adState
    {
        get
        {
            return this.mState.ToString();
        }
    }

    /// <summary>
    /// Load, load-failure, open, close, reward, reward-skip and leave events all come through the
    /// scheduler. Calling this twice replaces the queue and scheduler.
    /// </summary>
    protected void initScheduler()
    {
        mReadyQueue = new SimplePriorityQueue<ADBroker>();
        mLoadScheduler = new LoadScheduler(mUnitQueue, mRoot);
        mLoadScheduler.OnAdLoaded += HandleAdLoaded;
        mLoadScheduler.OnAdFailedToLoad += HandleAdFailedToLoad;
        mLoadScheduler.OnAdOpening += HandleAdOpened;
        mLoadScheduler.OnAdClosed += HandleAdClosed;
        mLoadScheduler.OnAdRewarded += HandleRewarded;
        mLoadScheduler.OnAdRewardSkiped += HandleRewardSkiped;
        mLoadScheduler.OnAdLeavingApplication += HandleAdLeftApplication;
    }

    /// <summary>
    /// Reports the platform of the queue head, or "unknown" when the queue is missing or empty.
    /// </summary>
    public string ReadyPlatform
    {
        get
        {
            if (mReadyQueue != null && mReadyQueue.Count > 0)
            {
                return mReadyQueue.First.AdUnit.adPlatform;
            }
            else
            {
                return "unknown";
            }
        }
    }

    protected void setAdType(AdType type)
    {
        mAdType = type;
    }

    /// <summary>
    /// Forwards a broker's display events. RemoveEventLinster undoes the same five subscriptions,
    /// and Hide calls it.
    /// </summary>
    protected void AddEventLinster(ADBroker broker)
    {
        DebugUtils.DebugLog("Broker log AddEventLinster:" + broker.AdUnit);
        broker.OnAdOpening += HandleAdOpened;
        broker.OnAdClosed += HandleAdClosed;
        broker.OnAdRewarded += HandleRewarded;
        broker.OnAdRewardSkiped += HandleRewardSkiped;
        broker.OnAdLeavingApplication += HandleAdLeftApplication;
    }

    protected void RemoveEventLinster(ADBroker broker)
    {
        Debug.Log("Broker log RemoveEventLinster:" + broker.AdUnit);
        broker.OnAdOpening -= HandleAdOpened;
        broker.OnAdClosed -= HandleAdClosed;
        broker.OnAdRewarded -= HandleRewarded;
        broker.OnAdRewardSkiped -= HandleRewardSkiped;
        broker.OnAdLeavingApplication -= HandleAdLeftApplication;
    }

    /// <summary>
    /// Fires OnAdReady only when the queue goes from empty to non-empty, and fires it before the
    /// broker is enqueued. OnAdLoaded fires on every load.
    /// </summary>
    protected void HandleAdLoaded(object sender, EventArgs args)
    {
        ADBroker adBroker = (ADBroker)sender;
        mState = AdState.Ready;
        DebugUtils.DebugLog("Broker log SandwichLoader HandleAdLoaded:" + mReadyQueue.Count + " ad:" + adBroker.AdUnit);
        lock (mReadyQueue)
        {
            
            if (mReadyQueue.Count == 0)
            {
                // Example: with mFailureTime at 10 s and a load at 14 s, this logs 4 s.
                StatisticsController.Instance.LogAdFailureTime(mAdType.ToString(), Time.realtimeSinceStartup - mFailureTime, mFirstLoaded);
                DebugUtils.DebugLog("Broker log  register FailureTime:" + (Time.realtimeSinceStartup - mFailureTime) + " ad:" + adBroker.AdUnit);
                mFirstLoaded = false;
                if (this.OnAdReady != null)
                {
                    this.OnAdReady(this, args);
                }
            }
            mReadyQueue.Enqueue(adBroker, adBroker.AdUnit.priority);
        }

        if (this.OnAdLoaded != null)
        {
            this.OnAdLoaded(sender, args);
        }
    }

    /// <summary>
    /// Match is case-insensitive and checked in order. A message containing both "no fill" and
    /// "timeout" becomes NoFill.
    /// </summary>
    protected void HandleAdFailedToLoad(object sender, FailedEventArgs args)
    {
        DebugUtils.DebugLog("Broker log SandwichLoader HandleAdFailedToLoad:" + args.Message);
        if (mReadyQueue.Count == 0)
        {
            if (args.Message.ToLower().Contains("no fill"))
            {
                mState = AdState.NoFill;
            }
            else if (args.Message.ToLower().Contains("timeout"))
            {
                mState = AdState.Timeout;
            }
            else if (args.Message.ToLower().Contains("too frequently"))
            {
                mState = AdState.Loadfrequently;
            }
            else
            {
                mState = AdState.NetError;
            }
        }
    }

    protected void HandleAdOpened(object sender, EventArgs args)
    {
        if (this.OnAdOpening != null)
        {
            this.OnAdOpening(sender, args);
        }
    }

    protected void HandleAdClosed(object sender, EventArgs args)
    {
        ADBroker adBroker = (ADBroker)sender;
        DebugUtils.DebugLog("Broker log   HandleAdClosed:" + adBroker.AdUnit);
        if (this.OnAdClosed != null)
        {
            this.OnAdClosed(sender, args);
        }

        // An empty queue after a close starts a new wait, so the next HandleAdLoaded measures from
        // here.
        if (mReadyQueue.Count == 0)
        {
            mFailureTime = Time.realtimeSinceStartup;
        }
    }

    protected void HandleAdLeftApplication(object sender, EventArgs args)
    {
        ADBroker adBroker = (ADBroker)sender;
        DebugUtils.DebugLog("Broker log   HandleAdLeftApplication:" + adBroker.AdUnit);
        if (this.OnAdLeavingApplication != null)
        {
            this.OnAdLeavingApplication(sender, args);
        }
    }

    protected void HandleRewardSkiped(object sender, EventArgs args)
    {
        ADBroker adBroker = (ADBroker)sender;
        if (this.OnAdRewardSkiped != null)
        {
            this.OnAdRewardSkiped(sender, args);
        }
    }

    protected void HandleRewarded(object sender, EventArgs args)
    {
        ADBroker adBroker = (ADBroker)sender;
        if (this.OnAdRewarded != null)
        {
            this.OnAdRewarded(sender, args);
        }
        DebugUtils.DebugLog("Broker log   HandleRewarded:" + adBroker.AdUnit);
    }

    /// <summary>
    /// Does nothing before initScheduler.
    /// </summary>
    public virtual void Load()
    {
        if (mLoadScheduler != null)
        {
            mLoadScheduler.load();
        }
    }

    /// <summary>
    /// Requires initScheduler to have run.
    /// </summary>
    public bool IsLoaded()
    {
        return (mReadyQueue.Count > 0);
    }

    public virtual void Hide()
    {
        DebugUtils.DebugLog("Broker log SandwichLoader  Hide");
        // mShowADBroker is not cleared, so a later Hide acts on the same broker again.
        if (mShowADBroker != null)
        {
            mShowADBroker.Hide();
            RemoveEventLinster(mShowADBroker);
        }
    }

    /// <summary>
    /// Takes the queue head, which has the lowest priority number. With an empty queue, nothing
    /// happens.
    /// </summary>
    public virtual void Show(GameObject template)
    {
        DebugUtils.DebugLog("Broker log " + mAdType + " Show native:" + mReadyQueue.Count);
        lock (mReadyQueue)
        {
            if (mReadyQueue.Count > 0)
            {
                mShowADBroker = mReadyQueue.Dequeue();
                // Example: a previous show at 100 s and this one at 130 s logs 30.
                StatisticsController.Instance.LogAdShow(mShowADBroker.AdUnit,
                    mLastShowTime > 0 ? (Time.realtimeSinceStartup - mLastShowTime) : 0);
                mLastShowTime = Time.realtimeSinceStartup;
                mShowADBroker.Show(template);
                if (mReadyQueue.Count == 0)
                {
                    mState = AdState.notReady;
                }
            }
        }
    }

    /// <summary>
    /// Returns the shown unit, or null when none is ready. Unlike the template overload, this one
    /// logs after showing.
    /// </summary>
    public virtual AdUnit Show()
    {
        DebugUtils.DebugLog("Broker log " + mAdType + " Show:" + mReadyQueue.Count);
        AdUnit unit = null;
        lock (mReadyQueue)
        {
            if (mReadyQueue.Count > 0)
            {
                mShowADBroker = mReadyQueue.Dequeue();

                unit = mShowADBroker.AdUnit;
                mShowADBroker.Show();
                if (mReadyQueue.Count == 0)
                {
                    mState = AdState.notReady;
                }
                StatisticsController.Instance.LogAdShow(unit, mLastShowTime > 0 ? (Time.realtimeSinceStartup - mLastShowTime) : 0);
                mLastShowTime = Time.realtimeSinceStartup;
            }
        }
        return unit;
    }
}

/*
 * Turns a shared priority queue of ad units into brokers and loads them one at a time on Unity's
 * main thread. Task polls both broker queues every mLoadInterval seconds and starts a load only
 * when quota is set, nothing is loading and fewer than mMaxParamLoad ads are held. A failed broker
 * goes into a retry queue keyed by the time it becomes due, with exponential backoff. Broker
 * events are passed on to this scheduler's own events and drive the next load() call, and a closed
 * ad's broker is queued again.
 */
using System;
using Priority_Queue;
using UnityEngine;
using System.Collections.Generic;

public abstract class UnitLoadScheduler:LoaderInterface
{
    protected enum LoadType {
        SEQUENCE,
        SINGLE
    }

    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<FailedEventArgs> OnAdFailedToLoad;
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;
    public event EventHandler<EventArgs> OnAdLeavingApplication;
    public event EventHandler<EventArgs> OnAdRewarded;
    public event EventHandler<EventArgs> OnAdRewardSkiped;

    protected string mPlatform;
    protected float mLastLoadTime = 0;
    /// <summary>
    /// Counts brokers that started loading and have not yet failed or closed, so a loaded ad keeps
    /// its slot until it is closed.
    /// </summary>
    protected int mHoldCount = 0;
    /// <summary>
    /// Counts loads in flight; Task starts a new one only while this is zero.
    /// </summary>
    protected int mLoadingCount = 0;
    protected float mLoadInterval = 0.2f;
    /// <summary>
    /// Base retry delay in seconds, multiplied by 2 to the power of the broker's entry in
    /// mTryLoadCount.
    /// </summary>
    protected float mAutoRetryInterval = 14.9f;
    protected bool mHasQuota;
    protected bool mTaskruning = false;
    protected SimplePriorityQueue<ADBroker> mLoadingQueue;
    /// <summary>
    /// Priority here is the realtimeSinceStartup value at which the retry becomes due, so First is
    /// the earliest due broker.
    /// </summary>
    protected SimplePriorityQueue<ADBroker> mTryingQueue;
    protected SimplePriorityQueue<AdUnit> mUnitQueue;
    /// <summary>
    /// Backoff exponent per broker, removed once that broker loads successfully.
    /// </summary>
    protected Dictionary<ADBroker, int> mTryLoadCount;
    protected GameObject mRoot;
	protected LoadType mLoadType;
	protected int mMaxParamLoad = 1;
    /// <summary>
    /// Caps on the backoff exponent: non-network failures stop growing at 6 and network or internal
    /// errors at mMaxNetDetectIndex.
    /// </summary>
    protected int mMaxDecayIndex = 6;
    protected int mMaxNetDetectIndex = 2;

    public UnitLoadScheduler(SimplePriorityQueue<AdUnit> unitQueue,GameObject root,string platform) {
        mRoot = root;
        mUnitQueue = unitQueue;
        mPlatform = platform;
        mLoadingQueue = new SimplePriorityQueue<ADBroker>();
        mTryingQueue = new SimplePriorityQueue<ADBroker>();
        mTryLoadCount = new Dictionary<ADBroker, int>();
    }
    public bool HasQuota
    {
        // Setting true starts polling if it is idle; setting false only blocks new loads in Task.
        set
        {
            mHasQuota = value;
            if (mHasQuota && !mTaskruning)
            {
                Task();
            }
        }
    }

    protected void setLoadType(LoadType loadType) {
		mLoadType = loadType;
	}

    protected void Enqueue(ADBroker broker,float priority)
    {
        lock (mLoadingQueue)
        {
            mLoadingQueue.Enqueue(broker, priority);
        }
    }
    /**
     * wait until has quota to load ad
     **/
    protected virtual void Task()
    {
        // A pass may start a fresh load, but the retry check then sees the raised mLoadingCount,
        // so at most one load begins per pass.
        mTaskruning = true;
        lock (mLoadingQueue)
        {
			if (mLoadingQueue.Count > 0 && mHoldCount < mMaxParamLoad && mLoadingCount < 1 && mHasQuota)
            {
                ADBroker broker = mLoadingQueue.Dequeue();
                broker.LoadAD();
                mHoldCount++;
                mLoadingCount++;
            }
        }
        lock (mTryingQueue)
        {
			if (mTryingQueue.Count > 0 && mHoldCount < mMaxParamLoad && mLoadingCount < 1 && mHasQuota && mTryingQueue.GetPriority(mTryingQueue.First)<=Time.realtimeSinceStartup)
            {
                ADBroker broker = mTryingQueue.Dequeue();
                DebugUtils.DebugLog("Broker log  Trying load:"+broker.AdUnit);
                broker.LoadAD();
                mHoldCount++;
                mLoadingCount++;
            }
        }
        // Schedules itself again after mLoadInterval (0.2 s) while either queue is non-empty;
        // mTaskruning stops load() and HasQuota from starting a second polling chain.
        if(mLoadingQueue.Count > 0 || mTryingQueue.Count>0)
        {
            UnityMainThreadDispatcher.Instance().
            Enqueue(
                () =>
                {
                    Task();
                }, mLoadInterval);
           
        }
        else
        {
            mTaskruning = false;
        }
    }

    protected virtual ADBroker CreatorBroker(AdUnit unit)
    {
        DebugUtils.DebugLog("Broker log UnitLoadScheloader  CreatorBroker:"+unit);
        ADBroker broker = BrokerFactory.CreatorBroker(unit,mRoot);
        broker.OnAdLoaded += HandleAdLoaded;
        broker.OnAdFailedToLoad += HandleAdFailedToLoad;
        broker.OnAdOpening += HandleAdOpened;
        broker.OnAdClosed += HandleAdClosed;
        broker.OnAdRewarded += HandleRewarded;
        broker.OnAdRewardSkiped += HandleRewardSkiped;
        broker.OnAdLeavingApplication += HandleAdLeftApplication;
        return broker;
    }

    public override void load()
    {
       // mHoldCount does not change inside this loop, so it moves either every remaining unit or
       // none.
       while(mUnitQueue.Count>0 && mHoldCount<mMaxParamLoad)
        {
            AdUnit unit = mUnitQueue.Dequeue();
            ADBroker broker = CreatorBroker(unit);
            Enqueue(broker,unit.loadPriority);
        }
        if (!mTaskruning)
        {
            Task();
        }
    }

    public void tryLoad(ADBroker broker,FailedEventArgs args)
    {
        if (!mTryLoadCount.ContainsKey(broker))
        {
            // The starting exponent depends on how many units are still queued, e.g. 0 queued
            // gives 0 and 3 queued gives 6.
            mTryLoadCount[broker] = mUnitQueue.Count * 2;
        }
        // With an exponent of 0 the retry is due 14.9 s from now; at 1 it is due in 29.8 s, and at
        // 6 it is due in about 953.6 s.
        mTryingQueue.Enqueue(broker, (Time.realtimeSinceStartup + mAutoRetryInterval * Mathf.Pow(2, mTryLoadCount[broker])));
        // Network or internal errors raise the exponent only while it is below 2, so their delay
        // stops growing at 59.6 s.
        if(args.Message.Contains("Network Error") || args.Message.Contains("Internal error"))
        {
            if (mTryLoadCount[broker] < mMaxNetDetectIndex)
            {
                mTryLoadCount[broker] = mTryLoadCount[broker] + 1;
            }
        }
        else if(mTryLoadCount[broker] < mMaxDecayIndex)
        {
            mTryLoadCount[broker] = mTryLoadCount[broker] + 1;
        }
    }

    protected void HandleAdLoaded(object sender, EventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        if(OnAdLoaded!=null) OnAdLoaded(sender,args);
        // mHoldCount is not lowered here; the slot stays taken until HandleAdClosed.
        mLoadingCount--;
        mTryLoadCount.Remove(broker);
        this.load();
    }

    protected void HandleAdFailedToLoad(object sender, FailedEventArgs args)
    {
        // Both counters are released before rescheduling, so the load() call below and the next
        // Task pass can start another broker.
        mHoldCount--;
        mLoadingCount--;
        ADBroker broker = (ADBroker)sender;
        tryLoad(broker,args);
        this.load();
        if (OnAdFailedToLoad != null) OnAdFailedToLoad(sender, args);
    }

    protected void HandleAdOpened(object sender, EventArgs args)
    {
        if(OnAdOpening!=null) OnAdOpening(sender, args);
    }

    protected void HandleAdClosed(object sender, EventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        if (OnAdClosed != null) OnAdClosed(sender, args);
        // Re-queues the broker under AdUnit.priority, not loadPriority, so the shown ad gets
        // loaded again.
        this.Enqueue(broker, broker.AdUnit.priority);
        mHoldCount--;
        this.load();
        DebugUtils.DebugLog("Broker log  UnitLoadScheloader  HandleAdClosed:" + mHoldCount +" "+ broker.AdUnit);
    }

    protected void HandleAdLeftApplication(object sender, EventArgs args)
    {
        if(OnAdLeavingApplication!=null)  OnAdLeavingApplication(sender, args);
    }
    protected void HandleRewardSkiped(object sender, EventArgs args)
    {
        if (OnAdRewardSkiped != null) OnAdRewardSkiped(sender, args);
    }

    protected void HandleRewarded(object sender, EventArgs args)
    {
        if (OnAdRewarded != null) OnAdRewarded(sender, args);
    }
}

/*
 * Rotates banner display across ad platforms. The constructor groups the configured units by
 * platform and builds a round-robin queue with one platform entry per unit. It then preloads the
 * "facebook" units so that loaded brokers collect in mReady. Show picks a broker through
 * allocateInstance, shows it and records the start time; Hide logs how long it was shown and, for
 * a "facebook" broker, sends it back through preloading. If a shown broker fails to load while a
 * show is pending, it is dropped and Show is retried with the next platform in the rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Priority_Queue;

public class BannerLoader : SandwichLoader
{

    protected bool mIsShowing = false;

    protected double mStartShowTime;

    /// <summary>
    /// Per-platform unit queues. SimplePriorityQueue dequeues the lowest priority value first, so a
    /// unit with loadPriority 1 comes out before one with 3.
    /// </summary>
    protected Dictionary<string, SimplePriorityQueue<AdUnit>> mPlatformUnits;

    /// <summary>
    /// Holds one entry per unit, so a platform with two units gets two turns per cycle.
    /// allocateInstance takes the head and puts it back at the tail.
    /// </summary>
    protected Queue<string> mPlatformQueue;

    /// <summary>
    /// Preloaded brokers that have reported a successful load, ordered by AdUnit.priority.
    /// </summary>
    protected SimplePriorityQueue<ADBroker> mReady;

    protected SimplePriorityQueue<ADBroker> mLoading;

    /// <summary>
    /// Drains mUnitQueue completely, so after construction every unit lives only in mPlatformUnits.
    /// </summary>
    public BannerLoader(SimplePriorityQueue<AdUnit> units, GameObject root) : base(units, root, 2)
    {
        setAdType(AdType.Banner);
        mReady = new SimplePriorityQueue<ADBroker>();
        mLoading = new SimplePriorityQueue<ADBroker>();
        mPlatformQueue = new Queue<string>();
        mPlatformUnits = new Dictionary<string, SimplePriorityQueue<AdUnit>>();
        while (mUnitQueue.Count > 0)
        {
            AdUnit unit = mUnitQueue.Dequeue();
            mPlatformQueue.Enqueue(unit.adPlatform);
            if (!mPlatformUnits.ContainsKey(unit.adPlatform))
            {
                mPlatformUnits[unit.adPlatform] = new SimplePriorityQueue<AdUnit>();
            }
            mPlatformUnits[unit.adPlatform].Enqueue(unit, unit.loadPriority);
        }
        // Preload is handed to the main-thread dispatcher with 5f as its second argument instead
        // of running inside the constructor.
        UnityMainThreadDispatcher.Instance().Enqueue(Preload, 5f);
    }

    protected void Preload()
    {
		// Only "facebook" units are preloaded, and this empties their unit queue; "admob" brokers
		// are created on demand in allocateInstance.
		if (mPlatformUnits.ContainsKey("facebook"))
		{
			while (mPlatformUnits["facebook"].Count > 0)
			{
				ADBroker broker = BrokerFactory.CreatorBroker(mPlatformUnits["facebook"].Dequeue(), mRoot);
                DebugUtils.DebugLog("Broker log banner preload :" + broker.AdUnit);
				load(broker);
			}
		}
    }

    protected void load(ADBroker broker)
    {
        // Listeners are attached before LoadAD so that a load reporting back at once is still
        // caught.
        addPreLoadlistener(broker);
        broker.LoadAD();
    }

    protected void addPreLoadlistener(ADBroker broker)
    {
        broker.OnAdFailedToLoad += HandlePreFailedToLoad;
        broker.OnAdLoaded += HandlePreLoaded;
    }

    protected void removePreLoadlistener(ADBroker broker)
    {
        broker.OnAdFailedToLoad -= HandlePreFailedToLoad;
        broker.OnAdLoaded -= HandlePreLoaded;
    }

    /// <summary>
    /// The preload listeners are removed after the first result, so a broker enters mReady at most
    /// once per load call.
    /// </summary>
    protected void HandlePreLoaded(object sender, EventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        mReady.Enqueue(broker, broker.AdUnit.priority);
        removePreLoadlistener(broker);
        DebugUtils.DebugLog("Broker log banner AdLoaded:" + broker.AdUnit);
    }

    /// <summary>
    /// A broker that fails to preload is detached and not added to mReady, so it is not retried
    /// here.
    /// </summary>
    protected void HandlePreFailedToLoad(object sender, FailedEventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        removePreLoadlistener(broker);
    }

    public override void Hide()
    {
        DebugUtils.DebugLog("Broker log  BannerLoader  Hide!");
        if (mShowADBroker != null)
        {
            StatisticsController.Instance.LogBannerDuration(mShowADBroker.AdUnit, Time.realtimeSinceStartup - mStartShowTime);
            mShowADBroker.Hide();
            // A "facebook" broker is reloaded and released, and returns to mReady if the reload
            // succeeds. Brokers of other platforms stay in mShowADBroker and are shown again by
            // the next Show.
            if (mShowADBroker.AdUnit.adPlatform == "facebook")
            {
                load(mShowADBroker);
                mShowADBroker.OnAdFailedToLoad -= HandleAdFailedToLoad;
                mShowADBroker.OnAdLoaded -= HandleAdLoaded;
                mShowADBroker = null;
            }
        } 
		mIsShowing = false;
    }

    /// <summary>
    /// Returns the unit being shown, or null when no broker could be allocated. mIsShowing is set
    /// even then, so HandleAdLoaded can show a broker that loads later.
    /// </summary>
    public override AdUnit Show()
    {
         DebugUtils.DebugLog("Broker log  BannerLoader  Show!");
        AdUnit unit = null;
        if (mShowADBroker == null)
        {
            allocateInstance();
        }

        mIsShowing = true;
        mStartShowTime = Time.realtimeSinceStartup;
        if (mShowADBroker != null)
        {
             DebugUtils.DebugLog("Broker log  BannerLoader mShowADBroker Show!");
            mShowADBroker.Show();
            unit = mShowADBroker.AdUnit;
        }
        return unit;
    }

    /// <summary>
    /// Example: with the rotation [facebook, admob], the first call takes a ready "facebook" broker
    /// and leaves [admob, facebook]. If the chosen platform yields nothing, any ready broker is
    /// used, and failing that a new broker is built from that platform's units. Dequeue on an empty
    /// Queue throws, so at least one unit must be configured.
    /// </summary>
    protected void allocateInstance()
    {
        var platform = mPlatformQueue.Dequeue();
        DebugUtils.DebugLog("Broker log banner Show: platform "+platform);
        if (platform != null)
        {
            switch (platform)
            {
                case "facebook":
                    if (mReady.Count > 0)
                    {
                        mShowADBroker = mReady.Dequeue();
                    }
                    break;
                case "admob":
                    if (mPlatformUnits[platform].Count > 0)
                    {
                        mShowADBroker = BrokerFactory.CreatorBroker(mPlatformUnits[platform].Dequeue(), mRoot);
                    }
                    break;
                default:
                    break;
            }
        }
        if (mShowADBroker == null)
        {
            if (mReady.Count > 0)
            {
                mShowADBroker = mReady.Dequeue();
            }
            else if (mPlatformUnits[platform].Count > 0)
            {
                mShowADBroker = BrokerFactory.CreatorBroker(mPlatformUnits[platform].Dequeue(), mRoot);
            }
        }
		if(mShowADBroker!=null){
         // Removing the handlers before adding them keeps each handler attached only once when a
         // reused broker already carries them.
         mShowADBroker.OnAdFailedToLoad -= HandleAdFailedToLoad;
         mShowADBroker.OnAdLoaded -= HandleAdLoaded;
         mShowADBroker.OnAdFailedToLoad += HandleAdFailedToLoad;
         mShowADBroker.OnAdLoaded += HandleAdLoaded;
		}
        mPlatformQueue.Enqueue(platform);
    }

    protected void HandleAdLoaded(object sender, EventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        // Adopts the sender only when a show is pending and no broker is assigned; otherwise it
        // only logs the time since Show.
        if (mIsShowing && mShowADBroker == null)
        {
            mShowADBroker = broker;
            mShowADBroker.OnAdFailedToLoad += HandleAdFailedToLoad;
            mShowADBroker.OnAdLoaded += HandleAdLoaded;
            mShowADBroker.Show();
        }
        DebugUtils.DebugLog("Broker log banner AdLoaded: delay "+(Time.realtimeSinceStartup - mStartShowTime ));
    }

    protected void HandleAdFailedToLoad(object sender, FailedEventArgs args)
    {
        ADBroker broker = (ADBroker)sender;
        DebugUtils.DebugLog("Broker log banner Ad FailedToLoad:" + args.Message + " " + broker.AdUnit);
        // Outside a pending show, a failure is only logged. Otherwise the failed broker is hidden,
        // detached and cleared before Show runs again, so allocateInstance moves on to the next
        // platform.
        if (mIsShowing)
        {
            broker.Hide();
            broker.OnAdFailedToLoad -= HandleAdFailedToLoad;
            broker.OnAdLoaded  -= HandleAdLoaded;
            mShowADBroker = null;
            Show();
        }
    }
}

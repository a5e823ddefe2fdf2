/*
 * Splits a priority-ordered set of ad units into one loader per ad platform and relays every
 * loader's events to this object's subscribers. The constructor builds the loaders, starts the
 * unguarded ones and fills a rotating platform queue. load() then starts all loaders after a delay
 * that depends on ad type and first run. While the init guard is on, each load or failure of a
 * guarded unit hands the quota to the next platform in the rotation. The first successful load
 * registers RemoveGuard, which ends the guard and gives every loader quota.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Priority_Queue;

public class LoadScheduler {

	public event EventHandler<EventArgs> OnAdLoaded;
	public event EventHandler<EventArgs> OnAdRewarded;
	public event EventHandler<EventArgs> OnAdRewardSkiped;
	public event EventHandler<FailedEventArgs> OnAdFailedToLoad;
	public event EventHandler<EventArgs> OnAdOpening;
	public event EventHandler<EventArgs> OnAdClosed;
	public event EventHandler<EventArgs> OnAdLeavingApplication;

	protected Dictionary<string, UnitLoadScheduler> mLoader;
	protected Dictionary<string, SimplePriorityQueue<AdUnit>> mPlatformUnits;
	/// <summary>
	/// Holds one entry per unit rather than per platform, so a platform with more units gets more
	/// turns in the quota rotation.
	/// </summary>
	protected Queue<string> mPlatformQueue;

	protected bool firstLoad = true;
	/// <summary>
	/// Stays true until RemoveGuard runs. While it is true, guarded units pass the quota on after
	/// each load or failure.
	/// </summary>
	protected bool mInitGuard = true;
	protected bool hasRegisterGuard =false;
	protected GameObject mRoot;
	protected string mAdType;
	protected float mMaxWaitForLoad = 6;


	public LoadScheduler (SimplePriorityQueue<AdUnit> unitQueue, GameObject root) {

		mRoot = root;

		mPlatformUnits = new Dictionary<string, SimplePriorityQueue<AdUnit>> ();
		SimplePriorityQueue<string> qp = new SimplePriorityQueue<string> ();
		mPlatformQueue = new Queue<string> ();
		// The input queue is drained here, so the caller's queue is empty afterwards.
		while (unitQueue.Count > 0) {
			AdUnit u = unitQueue.Dequeue ();
			if (!mPlatformUnits.ContainsKey (u.adPlatform)) {
				mAdType = u.adType;
				mPlatformUnits [u.adPlatform] = new SimplePriorityQueue<AdUnit> ();
			}
			mPlatformUnits [u.adPlatform].Enqueue (u, u.loadPriority);
			qp.Enqueue (u.adPlatform, u.loadPriority);
		}

		// SimplePriorityQueue dequeues the lowest priority first. For units X/1, Y/2 and X/3, the
		// platform queue becomes X, Y, X.
		while (qp.Count > 0) {
         	mPlatformQueue.Enqueue(qp.Dequeue());
     	}

		mLoader = new Dictionary<string, UnitLoadScheduler> ();

		foreach (KeyValuePair<string, SimplePriorityQueue<AdUnit>> pq in mPlatformUnits) {
			// The loader kind comes from the highest-priority unit of each platform.
			switch (pq.Value.First.paramLoad) {
			case 1:
				mLoader [pq.Key] = new SingleLoadScheduler (pq.Value, mRoot, pq.Key);
				break;
			case 2:
				mLoader [pq.Key] = new SequenceLoadScheduler (pq.Value, mRoot, pq.Key);
				break;
			}

			mLoader [pq.Key].OnAdLoaded += HandleAdLoaded;
			mLoader [pq.Key].OnAdFailedToLoad += HandleAdFailedToLoad;
			mLoader [pq.Key].OnAdRewarded += HandleRewarded;
			mLoader [pq.Key].OnAdRewardSkiped += HandleRewardSkiped;
			mLoader [pq.Key].OnAdClosed += HandleAdClosed;
			mLoader [pq.Key].OnAdOpening += HandleOpening;
			mLoader [pq.Key].OnAdLeavingApplication += HandleLeavingApplication;

			// Platforms whose first unit is not guarded start loading at once with quota. Guarded
			// ones wait for startLoad.
			if(!pq.Value.First.loadGuard){
				mLoader[pq.Key].load();
				mLoader[pq.Key].HasQuota=true;
			}
			
		}
	}

	protected void HandleAdFailedToLoad (object sender, FailedEventArgs args)
	{
		ADBroker ab = (ADBroker)sender;

		if (mInitGuard) {
			if(ab.AdUnit.loadGuard){
				// A failure during the guard also passes the quota on, so one failing platform
				// cannot hold it.
				mLoader[ab.AdUnit.adPlatform].HasQuota=false;

				allocateQuota();
			}

			
		}

		if (OnAdFailedToLoad != null) {
			OnAdFailedToLoad (sender, args);
		}
	}

	protected void HandleAdClosed (object sender, EventArgs args)
	{
		if (OnAdClosed != null) {
			OnAdClosed (sender, args);
		}
	}

	protected void HandleOpening (object sender, EventArgs args)
	{
		if (OnAdOpening != null) {
			OnAdOpening (sender, args);
		}
	}

	protected void HandleLeavingApplication (object sender, EventArgs args)
	{
		if (OnAdLeavingApplication != null) {
			OnAdLeavingApplication (sender, args);
		}
	}

	protected void HandleAdLoaded (object sender, EventArgs args)
	{

		if (OnAdLoaded != null) {
			OnAdLoaded (sender, args);
		}

		ADBroker ab = (ADBroker)sender;
		// Only the first load from any platform registers RemoveGuard with LoadGuard.
		if(!hasRegisterGuard){
				hasRegisterGuard=true;
				DebugUtils.DebugLog("Broker log " + mAdType+" regitser Guard!");
				LoadGuard.Instance.ready(ab.AdUnit.adType,RemoveGuard);
		}

		if (mInitGuard) {
			
			if(ab.AdUnit.loadGuard){
				mLoader[ab.AdUnit.adPlatform].HasQuota=false;

				allocateQuota();
			}

			
		}

	}

	protected void RemoveGuard(){
		DebugUtils.DebugLog("Broker log " + mAdType+" RemoveGuard!");
		mInitGuard = false;
		
		foreach (KeyValuePair<string, UnitLoadScheduler> pl in mLoader) {
				pl.Value.HasQuota=true;
		}
		
		// Writing this key makes later runs take the non-first-load timing in load().
		PlayerPrefs.SetString("ad_first_Load","load");
	}

	protected void HandleRewardSkiped (object sender, EventArgs args)
	{
		ADBroker ab = (ADBroker)sender;
		DebugUtils.DebugLog("Broker log  HandleRewardSkiped:"+ab.AdUnit);
		if (OnAdRewardSkiped != null) {
			OnAdRewardSkiped (sender, args);
		}
	}

	protected void HandleRewarded (object sender, EventArgs args)
	{
		ADBroker ab = (ADBroker)sender;
		if (OnAdRewarded != null) {
			OnAdRewarded (sender, args);
		}

		DebugUtils.DebugLog("Broker log  HandleRewarded:"+ab.AdUnit);
	}

	/// <summary>
	/// Only the first call has an effect. Any later call, or an ad type other than the three
	/// listed, starts nothing.
	/// </summary>
	public void load () {

		if (firstLoad) {

			bool isFirstLoad = !PlayerPrefs.HasKey("ad_first_Load");

			DebugUtils.DebugLog("Broker log  ad_first_Load:"+isFirstLoad);
			switch (mAdType) {
			case "inter":
				if (isFirstLoad) {
					UnityMainThreadDispatcher.Instance().Enqueue(startLoad, 5f);
				} else {
					startLoad ();
				}
				break;
			case "reward":
				if(isFirstLoad){
					startLoad ();
				}
				else{
					UnityMainThreadDispatcher.Instance().Enqueue(startLoad, 0.5f);
				}
				
				break;
			case "native":
				UnityMainThreadDispatcher.Instance().Enqueue(startLoad, 1.5f);
				break;
			}

			firstLoad = false;
		}
	}

	protected void startLoad () {
		foreach (KeyValuePair<string, UnitLoadScheduler> pl in mLoader) {
				pl.Value.load ();
		}

		// Gives quota to the platform at the head of the rotation after every loader has been
		// started.
		allocateQuota();
	}

	protected void allocateQuota()
	{
		if(mPlatformQueue.Count == 0){
			return;
		}

		// Dequeue and re-enqueue rotate the queue: X, Y, X becomes Y, X, X, granting quota to X.
		string apvalue = mPlatformQueue.Dequeue();
		mLoader[apvalue].HasQuota=true;

		mPlatformQueue.Enqueue (apvalue);
	}

}

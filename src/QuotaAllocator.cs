/*
 * Hands out a shared count of ad slots by ad type, and queues a request's callback when no slot is
 * free. allocate runs the callback and takes a slot while slots remain; otherwise it queues the
 * callback under its type. deallocate returns a slot and calls scheduleQuota. scheduleQuota walks
 * the types ADReady has recorded, from the lowest ready count upward, and runs queued callbacks
 * until the slots run out. allocate and deallocate lock on mAdQuotaHold; ADReady and recycleAD
 * take no lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Priority_Queue;
using System.Linq;

public class QuotaAllocator
{

	/// <summary>
	/// Free slots. allocate and scheduleQuota take one for each callback they run, and deallocate
	/// gives one back.
	/// </summary>
	protected int mQuota = 0;
	//保留池,追踪各个规格的广告的可用量
	protected Dictionary<string, int> mAdReserve;
	//已占带用中的量
	protected Dictionary<string, int> mAdQuotaHold;
	//回调队列
	protected Dictionary<string, Queue<Action> > mAdCallQueue;
	//广告类型的优先级，优先级高的规格优先考虑再载
	protected Dictionary<string, int> mAdTypePriority;

	/// <summary>
	/// Shared instance, created by Instance or replaced by init.
	/// </summary>
	protected static QuotaAllocator _instance;

	public QuotaAllocator(int paramQuota = 3)
	{
		mQuota = paramQuota;
		mAdReserve = new Dictionary<string, int> ();
		mAdCallQueue = new Dictionary<string, Queue<Action>> ();
		mAdQuotaHold = new Dictionary<string, int> ();

		// scheduleQuota looks up every type recorded by ADReady in this table, so ready types must
		// be one of these four keys or the lookup throws KeyNotFoundException.
		mAdTypePriority = new Dictionary<string, int> ();
		//REWAED优先级最低，反正一直卡3个么，不让他们一直占3个
		mAdTypePriority ["reward"] = 0;
		//最左原则，广告越能出价格越高，让先出的有更多机会
		mAdTypePriority ["inter"] = 1;
		mAdTypePriority ["native"] = 2;
		mAdTypePriority ["banner"] = 3;
	}

	/// <summary>
	/// Creates a default allocator with 3 slots the first time it is read, unless init already set
	/// one.
	/// </summary>
	public static QuotaAllocator Instance {
		get {
			if (_instance == null) {
				_instance = new QuotaAllocator (3);
			}
			return  _instance;
		}
	}

	public static void init(int paramQuota)
	{
		// Replaces the shared allocator outright; queued callbacks and counts held by the previous
		// instance stay with that instance.
		_instance = new QuotaAllocator (paramQuota);
	}

	/// <summary>
	/// adBroker/SandwichLoader触发的FillBroker时，可能会有超过mQuota的qadbroker触发问题，故只记录了ready
	/// 暂时不和分配总数
	/// </summary>
	/// <param name="adType">Ad type.</param>
	public void ADReady(string adType)
	{
		// A type's first ready report creates its entry at 0 before counting it.
		if (!mAdReserve.ContainsKey (adType)) {
			mAdReserve [adType] = 0;
		}
		mAdReserve [adType] += 1;
	}

	/// <summary>
	/// adBroker/SandwichLoader触发的FillBroker时，可能会有超过mQuota的qadbroker触发问题，故只记录了ready
	/// 暂时不素授予额度
	/// </summary>
	/// <param name="adType">Ad type.</param>
	public void recycleAD(string adType)
	{ 
		//该方法的目的是在loader被FillBroker的情况下准确地回收broker
		if (mAdReserve.ContainsKey (adType)) {
			// Unknown types are ignored. Known types are clamped at 0, and their key is kept, so a
			// type at 0 still takes part in scheduleQuota.
			mAdReserve [adType] -= 1;
			mAdReserve [adType] = Mathf.Max (0, mAdReserve [adType]);
		}
	}


	/// <summary>
	/// 分配广告额度
	/// 进行额度分配，将分配的广告播放传入virtuaulMediaSource回调
	/// </summary>
	/// <param name="adType">Ad type.</param>
	/// <param name="callback">Callback.</param>
	public void allocate(string adType , Action callback)
	{
		// Holds the lock while the callback runs, so a callback runs before mQuota is decremented.
		lock (mAdQuotaHold) {
			if (mQuota > 0) {
				//有额度
				if (mAdQuotaHold.ContainsKey (adType)) {
					mAdQuotaHold [adType] += 1;
				} else {
					mAdQuotaHold [adType] = 1;
				}
				if (callback != null) {
					callback ();
				}
				mQuota--;
			} else {
				//无额度
				if (!mAdCallQueue.ContainsKey (adType)) {
					mAdCallQueue [adType] = new Queue<Action>();
				}
				// A null callback is queued as well; scheduleQuota still spends a slot when it
				// dequeues one but skips the call.
				mAdCallQueue [adType].Enqueue(callback);
			}
		}
	}

	/// <summary>
	/// 释放当前广告已被使用的额度，并进行下一轮额度安排
	/// </summary>
	/// <param name="adType">Ad type.</param>
	public void deallocate(string adType)
	{
		lock (mAdQuotaHold) {
			if (mAdQuotaHold.ContainsKey (adType)) {
				mAdQuotaHold [adType] -= 1;
			}
			// Incremented even when adType held no slot, so the count is not capped at the
			// starting quota.
			mQuota++;
			//调剂已经准备好的广告调给已经发出请求的
			scheduleQuota ();
		}
	}

	/// <summary>
	/// 额度调剂方法
	/// </summary>
	protected void scheduleQuota ()
	{


		//将各个ad的reserve数据按reserve数量做k-v并保存到队列中
		var dicSortedQueues = new Dictionary<int, SimplePriorityQueue<string>> ();
		// Groups types into buckets keyed by ready count, e.g. {inter:2, reward:0, banner:2} gives
		// bucket 0 {reward} and bucket 2 {inter, banner}.
		foreach (var keyValuePair in mAdReserve) {
			if (!dicSortedQueues.ContainsKey (keyValuePair.Value)) {
				dicSortedQueues [keyValuePair.Value] = new SimplePriorityQueue<string> (); 
			}
			// Within a bucket, types leave in the order the priority queue gives for their
			// mAdTypePriority values.
			dicSortedQueues [keyValuePair.Value].Enqueue (keyValuePair.Key, mAdTypePriority [keyValuePair.Key]);
		}

		// Ascending ready count, so the emptiest types are served first.
		var query = from dicSortedQueue in dicSortedQueues orderby dicSortedQueue.Key select dicSortedQueue;
		var sortedAd = query.ToList ();

		//从小到大遍历，先处理数量少的，不然数量多的没库存的会取走额度
		foreach (var dicSortedQueue in sortedAd) {
			//遍历该堆「库存」数量中的广告类型
			while (dicSortedQueue.Value.Count > 0) {
				// Each type is taken once per call, so each call runs at most one queued callback
				// per type.
				var adType = dicSortedQueue.Value.Dequeue ();
				//如果当前有等待get到库存分配额度的request时才分配
				if (mAdCallQueue.ContainsKey (adType) && mAdCallQueue [adType].Count > 0) {
					var adCallback = mAdCallQueue [adType].Dequeue ();
					if (adCallback != null) {
						adCallback ();
					}
					mQuota--;
				}
				// Stops as soon as slots run out. For example, with 1 free slot and callbacks
				// queued for reward (count 0) and inter (count 2), only reward's runs.
				if (mQuota <= 0) {
					break;
				}
			}
			if (mQuota <= 0) {
				break;
			}
		}
	}
}

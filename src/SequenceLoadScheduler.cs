/*
 * Sets up the shared unit load scheduler for sequence loading. The queue, root and platform pass
 * straight through, and mMaxParamLoad is set to 2.
 */
using UnityEngine;
using Priority_Queue;

// 顺序加载调度器，每个调度器拥有自己的单元队列和根节点，每次加载拥有多个参数
public class SequenceLoadScheduler : UnitLoadScheduler
{
    public SequenceLoadScheduler(SimplePriorityQueue<AdUnit> unitQueue, GameObject root, string platform) : base(unitQueue, root, platform)
    {
        mMaxParamLoad = 2;
        setLoadType(LoadType.SEQUENCE);
    }
}

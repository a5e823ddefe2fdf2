/*
 * A UnitLoadScheduler whose constructor passes its arguments to the base and selects
 * LoadType.SINGLE.
 */
using Priority_Queue;
using UnityEngine;

public class SingleLoadScheduler : UnitLoadScheduler
{
    public SingleLoadScheduler(SimplePriorityQueue<AdUnit> unitQueue, GameObject root, string platform)
        : base(unitQueue, root, platform)
    {
        setLoadType(LoadType.SINGLE);
    }
}

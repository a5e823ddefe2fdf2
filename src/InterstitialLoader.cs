/*
 * Creates a SandwichLoader for interstitial ads, setting AdType.Inter before initScheduler runs.
 */
using UnityEngine;
using Priority_Queue;

public class InterstitialLoader : SandwichLoader
{
    public InterstitialLoader(SimplePriorityQueue<AdUnit> units, GameObject root) : base(units, root, 2)
    {
       

        this.setAdType(AdType.Inter);
        this.initScheduler();
    }
}

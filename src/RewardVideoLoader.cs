using Priority_Queue;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

/// <summary>
/// 激励视频广告loader
/// </summary>
public class RewardVideoLoader : SandwichLoader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RewardVideoLoader"/> class.
    /// </summary>
    /// <param name="units">Units.</param>
    /// <param name="root">Root.</param>
    public RewardVideoLoader(SimplePriorityQueue<AdUnit> units, GameObject root)
        : base(units, root, 2)
    {
        // The reward type is assigned before initScheduler runs.
        setAdType(SandwichLoader.AdType.Reward);
        initScheduler();
    }
}

using System;
using System.Collections.Generic;

namespace Ad
{
    /// <summary>
    /// The ad config (Resources Json/cfg/AdCfg): the units of every network and the Unity Ads app id.
    /// Serializable so JsonUtility can fill it.
    /// </summary>
    [Serializable]
    public class AdCfg
    {
        public List<AdUnitRawData> units;
        public string unityApp;
    }
}

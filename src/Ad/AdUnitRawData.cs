using System;

namespace Ad
{
    /// <summary>
    /// One unit of the ad config: its type, its network and the network's unit id. Serializable so
    /// JsonUtility can fill it as part of AdCfg.
    /// </summary>
    [Serializable]
    public class AdUnitRawData
    {
        public AD_TYPE adType;
        public AD_CHANNEL adChannel;
        public string key;
    }
}

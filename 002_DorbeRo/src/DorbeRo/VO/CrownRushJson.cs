using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorbeRo.VO
{
    /// <summary>
    /// The crown rush config: whether it is on, the level it opens at and each event level's rewards.
    /// </summary>
    [Serializable]
    public class CrownRushJson
    {
        [JsonProperty("enabled")]
        public bool Enabled;

        [JsonProperty("startLevel")]
        public int StartLevel;

        [JsonProperty("allLevels")]
        public List<CrownRushLevelVO> AllLevels;
    }

    [Serializable]
    public class CrownRushLevelVO
    {
        [JsonProperty("r")]
        public List<RewardItem> Rewards;
    }
}

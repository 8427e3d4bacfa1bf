/*
 * Hill climb config: a level count and reward list as public fields, whose names serve as JSON
 * keys.
 */
using System;
using Entitas;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorbeRo.VO;

namespace Traveling.HillClimb
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    [Serializable]
    public class HillClimbConfigDTO
    {
        public int               levelsCount;
        public List<RewardItem>  reward;
    }
}

/*
 * Response mapping long keys to bool flags under key "r", the same shape as the set-rewards
 * request.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    public class TopScoresGetRewardsResponse : ResponseDTOBase
    {
        [JsonProperty("r")]
        public Dictionary<long, bool> Rewards { get; set; }
    }
}

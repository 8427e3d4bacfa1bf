/*
 * Holds an event-id and dispatched-flag pair, and a request that sends a dictionary of long keys
 * to bool flags under key "tsrwd". The dictionary matches the shape returned by
 * TopScoresGetRewardsResponse.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    [System.Serializable]
    public class EventRewardDTO 
    {
        /// <summary>
        /// A parameterless constructor lets serializers create an instance before assigning
        /// properties.
        /// </summary>
        public EventRewardDTO() { }

        public EventRewardDTO(long eventId, bool isRewardDispatched) : this()
        {
            EventId = eventId;
            IsRewardDispatched = isRewardDispatched;
        }
        /// <summary>
        /// No [JsonProperty] here, so Newtonsoft uses the property names themselves as keys.
        /// </summary>
        public long EventId { get; set; }
        public bool IsRewardDispatched { get; set; }
    }

    public class TopScoresSetRewardsRequest : RequestDTOBase
    {
        public TopScoresSetRewardsRequest(string playerId, long deviceId, Dictionary<long, bool> rewards) : base(playerId, deviceId)
        {
            // The caller's dictionary is stored by reference, not copied.
            Rewards = rewards;
        }

        [JsonProperty("tsrwd")]
        public Dictionary<long, bool> Rewards { get; private set; }
    }
}

/*
 * Request that names one event by its long id, sent under key "eid" alongside the player and
 * device identifiers.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class TopScoresGetLeaguesRequest : RequestDTOBase
    {
        public TopScoresGetLeaguesRequest(string playerId, long deviceId, long eventId) : base(playerId, deviceId)
        {
            EventId = eventId;
        }

        [JsonProperty("eid")]
        public long EventId { get; private set; }
    }
}

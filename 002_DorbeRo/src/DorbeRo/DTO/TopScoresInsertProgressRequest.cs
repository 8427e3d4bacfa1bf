/*
 * Request that submits a ticket count for one event, identified by its long id, along with the
 * player and device identifiers. Both values are fixed at construction because their setters are
 * private.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class TopScoresInsertProgressRequest : RequestDTOBase
    {
        public TopScoresInsertProgressRequest(string playerId, long deviceId, long eventId, int ticketsCount) : base(playerId, deviceId)
        {
            EventId = eventId;
            TicketsCount = ticketsCount;
        }

        [JsonProperty("eid")]
        public long EventId { get; private set; }

        [JsonProperty("tck")]
        public int TicketsCount { get; private set; }
    }
}

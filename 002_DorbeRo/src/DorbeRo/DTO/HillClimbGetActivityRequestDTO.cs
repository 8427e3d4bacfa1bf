/*
 * Fetches hill climb activities: the request sends only the ids, and the response lists activities
 * under "r", each with expiry time, event id, episode and start level.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class HillClimbGetActivityRequestDTO : RequestDTOBase
    {
        public HillClimbGetActivityRequestDTO(string playerId, long deviceId) : base(playerId, deviceId) { }
    }

    public class HillClimbGetActivityResponseDTO : ResponseDTOBase
    {
        [JsonProperty("r")]
        public HillClimbActivityDTO[] Data;
    }

    public class HillClimbActivityDTO
    {
        public HillClimbActivityDTO() { }

        [JsonProperty("et")]
        public int HcExpTime { get; set; }

        [JsonProperty("id")]
        public string EventId { get; set; }

        [JsonProperty("epid")]
        public int Episode { get; set; }

        [JsonProperty("stl")]
        public int StartLevel { get; set; }
    }
}

/*
 * Fetches one hill climb event: the request sends its id under "evid" and the response returns
 * start and end times, start level, event id and episode under "r".
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class HillClimbGetRequestDTO : RequestDTOBase
    {
        public HillClimbGetRequestDTO(string playerId, long deviceId, string eventId) : base(playerId, deviceId)
        {
            EventId = eventId;
        }

        /// <summary>
        /// Set only through the constructor, since the setter is private.
        /// </summary>
        [JsonProperty("evid")]
        public string EventId { get; private set; }
    }

    public class HillClimbGetResponseDTO : ResponseDTOBase
    {
        [JsonProperty("r")]
        public SetHillClimbActivityData Data { get; set; }
    }

    public class SetHillClimbActivityData
    {
        public SetHillClimbActivityData() { }

        [JsonProperty("stt")]
        public int StartTime { get; set; }

        [JsonProperty("ent")]
        public int EndTime { get; set; }

        [JsonProperty("stl")]
        public int StartLevel { get; set; }

        [JsonProperty("evid")]
        public string EventId { get; set; }

        [JsonProperty("epid")]
        public int EpId { get; set; }
    }
}

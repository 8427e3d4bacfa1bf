/*
 * Common bases for the JSON messages: every request carries a player id and device id under short
 * keys, and every response carries a status code and message.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class RequestDTOBase
    {
        public RequestDTOBase(string playerId, long deviceId)
        {
            PlayerId = playerId;
            DeviceId = deviceId;
        }

        /// <summary>
        /// The setter is private, so only the constructor assigns it, apart from Newtonsoft filling
        /// the [JsonProperty] property on deserialization.
        /// </summary>
        [JsonProperty("id")]
        public string PlayerId { get; private set; }

        [JsonProperty("did")]
        public long DeviceId { get; private set; }
    }

    public class ResponseDTOBase
    {
        [JsonProperty("s")]
        public int Status { get; set; }

        [JsonProperty("m")]
        public string Message { get; set; }
    }
}

/*
 * Response that adds a long time value, under JSON key "t", to the base status and message.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class GetFreeSpinResponse : ResponseDTOBase
    {
        [JsonProperty("t")]
        public long Time { get; set; }
    }
}

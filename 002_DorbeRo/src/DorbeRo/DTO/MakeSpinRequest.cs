/*
 * Request that adds an int time value, serialized under key "t", to the player and device
 * identifiers.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class MakeSpinRequest : RequestDTOBase
    {
        public MakeSpinRequest(string playerId, long deviceId, int time) : base(playerId, deviceId)
        {
            Time = time;
        }
        [JsonProperty("t")]
        public int Time { get; set; }
    }
}

/*
 * Reply to a social connect, giving a device id, another player id and a current level number.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class ConnectSocialResponse : ResponseDTOBase
    {
        [JsonProperty("did")]
        public long DeviceId { get; set; }       //Register's DeviceId

        [JsonProperty("otherId")]
        public string OtherId { get; set; }

        [JsonProperty("cl")]
        public int CurrentLevel { get; set; }       //Current Level
    }
}

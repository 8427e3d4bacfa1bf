/*
 * Reports received unlimited lives by sending one int time under key "t" with the player and
 * device ids.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{

    public class ReceivedUnlimitedLivesRequest : RequestDTOBase
    {
        public ReceivedUnlimitedLivesRequest(string playerId, long deviceId, int time) : base(playerId, deviceId)
        {
            Time = time;
        }

        [JsonProperty("t")] public int Time { get; set; }
    }


}

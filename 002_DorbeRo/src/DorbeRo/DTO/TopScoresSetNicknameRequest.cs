/*
 * Request that sends a nickname under key "n", set once at construction, with the player and
 * device identifiers.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class TopScoresSetNicknameRequest : RequestDTOBase
    {
        public TopScoresSetNicknameRequest(string playerId, long deviceId, string name) : base(playerId, deviceId)
        {
            Name = name;
        }

        [JsonProperty("n")]
        public string Name { get; private set; }
    }
}

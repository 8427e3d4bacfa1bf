/*
 * Request that sends a string-to-int dictionary under key "trl" with the player and device
 * identifiers. The dictionary is kept by reference and set only in the constructor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    public class TopScoresSetTutorialProgressRequest : RequestDTOBase
    {
        public TopScoresSetTutorialProgressRequest(string playerId, long deviceId, Dictionary<string, int> tutorials) : base(playerId, deviceId)
        {
            Tutorials = tutorials;
        }

        [JsonProperty("trl")]
        public Dictionary<string, int> Tutorials { get; private set; }
    }
}

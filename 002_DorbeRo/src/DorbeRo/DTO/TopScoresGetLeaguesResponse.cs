/*
 * Response that returns one league description under key "r".
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class TopScoresGetLeaguesResponse : ResponseDTOBase
    {
        [JsonProperty("r")]
        public TopScoresLeagueDTO League { get; set; }
    }
}

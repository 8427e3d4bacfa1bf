/*
 * Response listing events under key "r"; each entry pairs an event id with a count of seconds
 * left.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    public class TopScoresGetProgressResponse : ResponseDTOBase
    {
        [JsonProperty("r")]
        public List<TopScoresEventData> Events { get; set; }
    }

    public class TopScoresEventData
	{
        [JsonProperty("id")]
        public long EventId { get; set; }

        /// <summary>
        /// A relative seconds count rather than an absolute end time.
        /// </summary>
        [JsonProperty("ext")]
        public long SecondsLeft { get; set; }
    }
}

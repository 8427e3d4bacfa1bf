/*
 * Response mapping string keys to int values under "r", the shape the set-tutorial request sends
 * back.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    public class TopScoresGetTutorialProgressResponse : ResponseDTOBase
    {
        [JsonProperty("r")]
        public Dictionary<string, int> Tutorials { get; private set; }
    }
}

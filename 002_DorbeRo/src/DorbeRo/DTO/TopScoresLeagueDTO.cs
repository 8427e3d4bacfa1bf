/*
 * Shapes one league as received from the server: an optional league type and group id plus an
 * array of players. Each player entry carries an id, a name string, a position, a ticket count and
 * a flag marking the current user.
 */
using Newtonsoft.Json;
using System;

namespace DorbeRo.DTO
{
    [Serializable]
    public class TopScoresLeagueDTO
    {
        /// <summary>
        /// Nullable, so a missing or null value in the JSON stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("tp")]
        public int? LeagueTypeId { get; set; }

        [JsonProperty("gid")]
        public long? GroupId { get; set; }

        [JsonProperty("plr")]
        public TopScoresPlayerDTO[] Players { get; set; }
    }

    [Serializable]
    public class TopScoresPlayerDTO
    {
        [JsonProperty("fid")]
        public string PlayerId { get; set; }

        /// <summary>
        /// Kept as the raw string received; no decoding is done here.
        /// </summary>
        [JsonProperty("n")]
        public string PlayerNameBase64 { get; set; }

        [JsonProperty("pos")]
        public int Position { get; set; }

        [JsonProperty("tck")]
        public int TicketsCount { get; set; }

        /// <summary>
        /// Lets a caller find the local player's entry in Players without comparing ids.
        /// </summary>
        [JsonProperty("me")]
        public bool IsCurrentUser { get; set; }
    }
}

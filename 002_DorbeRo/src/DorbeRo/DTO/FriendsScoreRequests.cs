/*
 * Friends' scores: the request sends a level and friend ids and the response returns scores as a
 * map, while FriendsScoreDTO holds a list of score, name and id entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class FriendScoreItemDTO
    {
        public FriendScoreItemDTO() { }

        [JsonProperty("sc")]
        public int Score { get; set; }

        [JsonProperty("n")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    public class FriendsScoreDTO
    {
        public FriendsScoreDTO() { }

        /// <summary>
        /// A public field, which Newtonsoft serializes like a property; it shares key "frscr" with
        /// GetFriendsScoresResponse.Scores, which expects string-to-int pairs rather than an array.
        /// </summary>
        [JsonProperty("frscr")]
        public List<FriendScoreItemDTO> Scores;
    }

    public class GetFriendsScoresRequest : RequestDTOBase
    {
        public GetFriendsScoresRequest(string playerId, long deviceId, int level, List<string> friends) : base(playerId, deviceId)
        {
            Level   = level;
            Friends = friends;
        }

        [JsonProperty("ln")]
        public int Level { get; set; }

        [JsonProperty("fbfr")]
        public List<string> Friends { get; set; }
    }

    public class GetFriendsScoresResponse : ResponseDTOBase
    {
        [JsonProperty("frscr")]
        public Dictionary<string, int> Scores { get; set; }
    }
}

/*
 * Treasure chest state exchanged with the server: a chest count, an int expiration time, a week
 * number and a list of ints under key "cr".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorbeRo.DTO
{
    public class TreasureChestDTO
    {
        public TreasureChestDTO()
        {

        }

        [JsonProperty("cl")]
        public int ReceivedChests { get; set; }

        [JsonProperty("et")]
        public int ExpirationTime { get; set; }

        [JsonProperty("wn")]
        public int WeekNumber { get; set; }

        /// <summary>
        /// Left null if the JSON omits "cr", since no constructor initializes it.
        /// </summary>
        [JsonProperty("cr")]
        public List<int> WeekDaysRange { get; set; }
    }
}

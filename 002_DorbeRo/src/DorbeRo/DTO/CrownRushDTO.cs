/*
 * Crown Rush state under one-letter keys: a level, an expiry time, a week number and a list of
 * week-day numbers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class CrownRushDTO
    {
        public CrownRushDTO() { }

        [JsonProperty("crl")]
        public int CrownRushLevel { get; set; }

        [JsonProperty("t")]
        public int CrownRushExpTime { get; set; }

        [JsonProperty("w")]
        public int WeekNumber { get; set; }

        [JsonProperty("r")]
        public List<int> WeekDaysRange { get; set; }
    }
}

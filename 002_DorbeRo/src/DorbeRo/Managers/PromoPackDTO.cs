/*
 * Save record for the promo pack manager, holding the current pack id and its expiry deadline as
 * raw ticks under short JSON keys.
 */
using System;
using Newtonsoft.Json;
using DorbeRo.Managers;

namespace DorbeRo.Managers
{
    [Serializable]
    public class PromoPackDTO
    {
        public PromoPackDTO(string guidId, long timeTicks)
        {
            GuidId = guidId;

            TimeUtcTicks = timeTicks;
        }

        [JsonProperty("n")]
        public string GuidId { get; set; }

        [JsonProperty("t")]
        public long TimeUtcTicks { get; set; }

        [JsonIgnore]
        public DateTime TimeUtc
        {
            // Rebuilds the deadline from the stored ticks, so it matches the value whose Ticks
            // were saved.
            get { return new DateTime( TimeUtcTicks ); }
        }
    }
}

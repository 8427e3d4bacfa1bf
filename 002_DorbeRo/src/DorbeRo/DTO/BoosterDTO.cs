/*
 * Serializes one booster stack under short JSON keys, built either from a BoosterModel or from an
 * item id and a count.
 */
using Newtonsoft.Json;
using DorbeRo.VO;

namespace DorbeRo.DTO
{
    [System.Serializable]
    public class BoosterDTO
    {
        public BoosterDTO() { }

        public BoosterDTO(BoosterModel boosterModel)
        {
            Type            = boosterModel.Type;
            // Kept as a tick count in 100-nanosecond units, so the JSON holds a plain long.
            UnlimitedTime   = boosterModel.UnlimitedTime.Ticks;
            Count           = boosterModel.Count;
        }

        public BoosterDTO(DorbeRo.Enums.GeneralItemId type, int count)
        {
            Type            = type;
            UnlimitedTime   = 0;
            Count           = count;
        }

        /// <summary>
        /// Newtonsoft still sets these private setters on deserialization because each property
        /// carries JsonProperty.
        /// </summary>
        [JsonProperty("tp")]
        public DorbeRo.Enums.GeneralItemId Type { get; private set; }
        
        [JsonProperty("tm")]
        public long                         UnlimitedTime { get; private set; }
        
        [JsonProperty("c")]
        public int                          Count { get; private set; }
    }
}

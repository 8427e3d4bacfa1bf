/*
 * Response that adds treasure chest data, under JSON key "tc", to the base status and message.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class GetTreasureChestResponse : ResponseDTOBase
    {
        [JsonProperty("tc")]
        public TreasureChestDTO TreasureChestData { get; set; }
    }
}

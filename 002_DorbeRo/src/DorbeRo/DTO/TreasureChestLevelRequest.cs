/*
 * Request that sends one int chest level with the player and device identifiers. It uses key "cl",
 * the same key TreasureChestDTO uses for its chest count.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class TreasureChestLevelRequest : RequestDTOBase
    {
        public TreasureChestLevelRequest(string playerId, long deviceId, int treasureChestLevel) : base(playerId, deviceId)
        {
            TreasureChestLevel = treasureChestLevel;
        }

        [JsonProperty("cl")]
        public int TreasureChestLevel { get; set; }
    }
}

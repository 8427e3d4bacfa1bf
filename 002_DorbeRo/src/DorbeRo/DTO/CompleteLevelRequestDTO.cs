/*
 * Sends completed levels under key "cmpl" along with the BalanceBase inventory; the list is stored
 * by reference, so later caller changes show up in the body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class CompleteLevelRequestDTO : BalanceBase
    {
        public CompleteLevelRequestDTO(string playerId, long deviceId, InventoryDTO inventory, List<CompletedLevelDTO> completedLevels) 
            : base(playerId, deviceId, inventory) {
            CompletedLevels = completedLevels;
        }

        [JsonProperty("cmpl")]
        public List<CompletedLevelDTO> CompletedLevels { get; set; }
    }
}

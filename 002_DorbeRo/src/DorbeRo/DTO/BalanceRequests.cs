/*
 * BalanceBase puts the inventory under key "i" beside the ids that RequestDTOBase carries,
 * BalanceChangeRequest only forwards its arguments, and the response adds no fields of its own.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO {
    public class BalanceChangeRequest : BalanceBase
    {
        public BalanceChangeRequest(string playerId, long deviceId, InventoryDTO inventory) : base(playerId, deviceId, inventory)
        {
        }
    }

    public class BalanceChangeResponce : ResponseDTOBase {
        
    }

    public class BalanceBase : RequestDTOBase {
        public BalanceBase(string playerId, long deviceId, InventoryDTO inventory) : base(playerId, deviceId) {
            Inventory = inventory;
        }
        
        [JsonProperty("i")] public InventoryDTO Inventory { get; set; }
    }
}

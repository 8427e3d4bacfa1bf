/*
 * Progress request that passes its arguments to ProgressRequestBase unchanged; unlike the full
 * progress request, nothing is read from managers.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class SendOfflineDataRequest : ProgressRequestBase
    {
        public SendOfflineDataRequest(string playerId, long deviceId, InventoryDTO inventory) : base(playerId, deviceId,
            inventory)
        {
        }
    }
}

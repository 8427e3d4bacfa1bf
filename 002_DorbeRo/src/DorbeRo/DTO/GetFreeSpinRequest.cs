/*
 * Request that carries only the player and device identifiers inherited from its base.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class GetFreeSpinRequest : RequestDTOBase
    {
        public GetFreeSpinRequest(string playerId, long deviceId) : base(playerId, deviceId)
        {
        }
    }
}

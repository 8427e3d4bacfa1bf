/*
 * Request that carries only the player and device identifiers inherited from its base.
 */
namespace DorbeRo.DTO
{
    public class GetTreasureChestRequest : RequestDTOBase
    {
        public GetTreasureChestRequest(string playerId, long deviceId) : base(playerId, deviceId)
        {

        }
    }
}

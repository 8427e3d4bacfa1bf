/*
 * Request that hands the player, device and an inventory snapshot straight to BalanceBase and adds
 * nothing.
 */
namespace DorbeRo.DTO
{
    public class OpenStarChestRequest: BalanceBase
    {
        public OpenStarChestRequest(string playerId, long deviceId, InventoryDTO inventory) : base(playerId, deviceId, inventory)
        {
        }
    }
}

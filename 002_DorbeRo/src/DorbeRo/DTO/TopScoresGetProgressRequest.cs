/*
 * Request that carries only the player and device identifiers inherited from its base.
 */
namespace DorbeRo.DTO
{
    public class TopScoresGetProgressRequest : RequestDTOBase
    {
        public TopScoresGetProgressRequest(string playerId, long deviceId) : base(playerId, deviceId)
        {
        }
    }
}

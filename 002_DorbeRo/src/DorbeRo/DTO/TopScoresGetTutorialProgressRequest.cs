/*
 * Request that carries only the player and device identifiers inherited from its base.
 */
namespace DorbeRo.DTO
{
    public class TopScoresGetTutorialProgressRequest : RequestDTOBase
    {
        public TopScoresGetTutorialProgressRequest(string playerId, long deviceId) : base(playerId, deviceId)
        {
        }
    }
}

/*
 * Reports a settled progress conflict: the request adds an OtherId string under key "otherId" to
 * the player and device ids, and the response carries nothing extra.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO.ConflictSolvedRequest
{
    public class ConflictSolvedRequestDTO : RequestDTOBase
    {

        public ConflictSolvedRequestDTO(string playerId, long deviceId, string otherId) : 
            base(playerId, deviceId)
        {
            OtherId = otherId;
        }

        [JsonProperty("otherId")]
        public string OtherId { get; set; }

    }

    public class ConflictSolvedResponseDTO : ResponseDTOBase
    {
    }
}

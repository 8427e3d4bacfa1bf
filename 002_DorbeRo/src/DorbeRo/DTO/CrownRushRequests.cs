/*
 * Crown Rush exchanges: one request sends the level under "crl" and gets an empty reply, the other
 * sends only the ids and receives the state under "cr".
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class CrownRushLevelRequestDTO : RequestDTOBase
    {
        public CrownRushLevelRequestDTO(string playerId, long deviceId, int crownRushLevel) : base(playerId, deviceId)
        {
            CrownRushLevel = crownRushLevel;
        }

        [JsonProperty("crl")]
        public int CrownRushLevel { get; set; }
    }

    public class CrownRushLevelResponseDTO : ResponseDTOBase
    {
    }

    public class GetCrownRushRequestDTO : RequestDTOBase
    {
        public GetCrownRushRequestDTO(string playerId, long deviceId) : base(playerId, deviceId)
        {
        }
    }

    public class GetCrownRushResponseDTO : ResponseDTOBase
    {
        /// <summary>
        /// Stays null when the reply has no "cr" key, since nothing creates it.
        /// </summary>
        [JsonProperty("cr")]
        public CrownRushDTO CrownRushData { get; set; }
    }
}

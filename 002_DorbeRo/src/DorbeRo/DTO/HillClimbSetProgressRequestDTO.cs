/*
 * Sends hill climb progress for an event, namely lives count, level, episode, a reward flag and
 * the event id, wrapped under "hc"; the reply adds nothing.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class HillClimbProgressDTO
    {
        public HillClimbProgressDTO() { }

        [JsonProperty("hclc")]
        public int HcLivesCount { get; set; }

        [JsonProperty("hcl")]
        public int HcLevel { get; set; }

        [JsonProperty("hcep")]
        public int HcEpisode { get; set; }

        [JsonProperty("hcrew")]
        public bool HcRewardGot { get; set; }

        [JsonProperty("evid")]
        public string EventId { get; set; }
    }

    public class HillClimbSetProgressRequestDTO : RequestDTOBase
    {
        public HillClimbSetProgressRequestDTO(string playerId, long deviceId, HillClimbProgressDTO progress) : base(playerId, deviceId)
        {
            Progress = progress;
        }

        /// <summary>
        /// Holds the caller's object by reference and has a private setter, so only changes to that
        /// object alter the body after construction.
        /// </summary>
        [JsonProperty("hc")]
        public HillClimbProgressDTO Progress { get; private set; }
    }

    public class HillClimbSetProgressResponseDTO : ResponseDTOBase
    {
        
    }
}

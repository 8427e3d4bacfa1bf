/*
 * Personal rewards: the check request sends only the ids and gets a reward list under "r", and the
 * claim request sends one reward id, taken from its eventID argument, under "ser".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorbeRo.DTO.PersonalReward {
    public class CheckPersonalRewardResponse : ResponseDTOBase {
        [JsonProperty("r")]
        public List<PersonalRewardDTO> Rewards;
    }
    
    public class PersonalRewardCheckDTO : RequestDTOBase {
        public PersonalRewardCheckDTO(string playerId, long deviceId) : base(playerId, deviceId) {
        }

    }
    
    public class PersonalRewardClaimDTO : RequestDTOBase {
        [JsonProperty("ser")]
        public string RewardID;

        public PersonalRewardClaimDTO(string playerId, long deviceId, string eventID) : base(playerId, deviceId) {
            RewardID = eventID;
        }

    }

    public class PersonalRewardDTO {
        [JsonProperty("id")] public string ID;
        [JsonProperty("d")]  public long Date;
        [JsonProperty("m")]  public string Message;
        [JsonProperty("p")]  public List<string> Players;

        [JsonProperty("b")]  public Dictionary<int, int> Boosters { get; set; }
        /// <summary>
        /// JsonIgnore keeps this flag out of written and read JSON alike, so it lives only on the
        /// client and is false on every freshly deserialized reward.
        /// </summary>
        [JsonIgnore]         public bool IsDirty                  { get; set; }
    }
}

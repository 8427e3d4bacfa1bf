/*
 * Loads all progress: the request sends only player and device ids, and the response returns the
 * sections of ProgressRequestBase under the same keys, apart from "sm" and "dbs", which it does
 * not carry.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using DorbeRo.Managers;

namespace DorbeRo.DTO
{
    public class GetAllProgressRequestDTO : RequestDTOBase
    {
        public GetAllProgressRequestDTO(string playerId, long deviceId) : base(playerId, deviceId)
        {
        }
    }

    public class GetAllProgressResponseDTO : ResponseDTOBase
    {

        /// <summary>
        /// Any section the reply omits stays null, since no constructor creates them.
        /// </summary>
        [JsonProperty("i")] public InventoryDTO      Inventory         { get; set; }
        [JsonProperty("gen")] public GeneralGroupDTO   ServerGeneralGroup { get; set; }
        [JsonProperty("tg")] public TimeGroupDTO      ServerTimeGroup    { get; set; }
        [JsonProperty("ops")] public List<OpenPictureDTO> OpenPictures       { get; set; }

        [JsonProperty("cmpl")] public List<CompletedLevelDTO> CompletedLevels { get; set; }

        [JsonProperty("cr")]  public CrownRushDTO CrownRushData { get; set; }
        [JsonProperty("tc")]  public TreasureChestDTO TreasureChestData { get; set; }
        [JsonProperty("hc")]  public List<HillClimbProgressDTO> HcProgress { get; set; }
        [JsonProperty("cacc")] public ChosenAccountDTO ChosenAccount { get; set; }
        [JsonProperty("ptrd")] public string PostCardStorage { get; set; }
        /// <summary>
        /// Key "pps2" matches PromoPackData in ProgressRequestBase.
        /// </summary>
        [JsonProperty("pps2")] public List<PromoPackDTO> PromoStorage { get; set; }
    }
}

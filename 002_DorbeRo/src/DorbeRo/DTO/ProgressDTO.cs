/*
 * Builds the sections of a player's saved progress exchanged with the server: inventory, general
 * counters, times, opened pictures and a conflict reply. ProgressRequestBase gathers them, with
 * completed levels and event data, on top of the inventory BalanceBase sends under "i".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.DTO {
    public class ChosenAccountDTO
    {
        public ChosenAccountDTO() { }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// Describes the competing progress: device id, other player id, coins, paint points, current
    /// level and a sync time held as a long.
    /// </summary>
    public class ConflictResponseDTO : ResponseDTOBase
    {

        [JsonProperty("did")]
        public long DeviceId { get; set; }       //Register's DeviceId

        [JsonProperty("otherId")]
        public string OtherId { get; set; }

        [JsonProperty("c")]
        public int Coins { get; set; }              //Coins

        [JsonProperty("pp")]
        public int PaintPoints { get; set; }         //Paint points

        [JsonProperty("cl")]
        public int CurrentLevel { get; set; }       //Current Level

        [JsonProperty("synct")]
        public long SyncTime { get; set; }
    }

    [System.Serializable]
    [System.Obsolete("This DTO will be removed after adding updated fields on the server")]
    public class DailyBonusDTO
    {
        /// <summary>
        /// Public fields, serialized under keys equal to their names.
        /// </summary>
        [JsonProperty("fs")] public int fs;
        [JsonProperty("ps")] public int ps;
    }

    /// <summary>
    /// Counters sent under "gen": current level, lives, opened star chests, published pictures and
    /// purchase sequence number.
    /// </summary>
    public class GeneralGroupDTO {
        public GeneralGroupDTO() { }
        [JsonProperty("cl")]  public int CurrentLevel          { get; set; }
        [JsonProperty("lc")]  public int LivesCount            { get; set; }
        [JsonProperty("sco")] public int OpenStarChests        { get; set; }
        [JsonProperty("ppc")] public int PublishedPictureCount { get; set; }
        [JsonProperty("psn")] public int PurchaseSequenceNumber { get; set; }
    }

    /// <summary>
    /// Boosters starts as an empty list, so callers can add without a null check, and JSON without
    /// "b" leaves it empty.
    /// </summary>
    public class InventoryDTO {
        public InventoryDTO() {
            Boosters = new List<BoosterDTO>();
        }

        [JsonProperty("c")] public int Coins { get; set; }
        [JsonProperty("st")] public int Stars { get; set; }
        [JsonProperty("pp")] public int PaintPoints { get; set; }
        [JsonProperty("b")] public List<BoosterDTO> Boosters { get; set; }
    }

    public class OpenPictureDTO
    {
        public OpenPictureDTO() { }

        /// <summary>
        /// Идентификатор открываемой картинки
        /// </summary>
        [JsonProperty("id")]
        public string PictureID { get; set; }

        /// <summary>
        /// Куплена (к загрузке) или уже вложена (нужно будет только сгенерить)
        /// </summary>
        [JsonProperty("isb")]
        public bool IsBought { get; set; }

        /// <summary>
        /// Указывает на то, что клиент попытался ранее сгенерить картринку
        /// и получил отборос => правила публикации не пройдены => заново генирить нельзя на сервере
        /// </summary>
        [JsonProperty("isp")]
        public bool IsPublished { get; set; }
    }

    /// <summary>
    /// The constructor fills only the inventory; every section below stays null until the caller
    /// assigns it.
    /// </summary>
    public class ProgressRequestBase : BalanceBase {
        public ProgressRequestBase(string playerId, long deviceId, InventoryDTO inventory) : base(playerId, deviceId, inventory) {
        }

        [JsonProperty("gen")] public GeneralGroupDTO ServerGeneralGroup { get; set; }
        [JsonProperty("tg")]  public TimeGroupDTO ServerTimeGroup       { get; set; }
        [JsonProperty("ops")] public List<OpenPictureDTO> OpenPictures    { get; set; }

        /// <summary>
        /// Same "cmpl" key and element type as CompleteLevelRequestDTO.
        /// </summary>
        [JsonProperty("cmpl")] public List<CompletedLevelDTO> CompletedLevels { get; set; }

        [JsonProperty("sm")]
        public SlotMachineDTO SlotMachine { get; set; }

        [JsonProperty("dbs")]
        public DailyBonusDTO DailyData { get; set; }

        [JsonProperty("cr")]  public CrownRushDTO CrownRushData   { get; set; }
        [JsonProperty("tc")]  public TreasureChestDTO TreasureChestData { get; set; }
        /// <summary>
        /// A list of HillClimbProgressDTO entries, each naming its own event id.
        /// </summary>
        [JsonProperty("hc")]  public List<HillClimbProgressDTO> HcProgress { get; set; }
        [JsonProperty("cacc")] public ChosenAccountDTO ChosenAccount { get; set; }
        /// <summary>
        /// A plain string here, not a PostcardStorageDTO object.
        /// </summary>
        [JsonProperty("ptrd")] public string PostCardStorage { get; set; }

        /// <summary>
        /// Called PromoStorage in GetAllProgressResponseDTO; both use key "pps2", so values match
        /// by key, not by property name.
        /// </summary>
        [JsonProperty("pps2")] public List<PromoPackDTO> PromoPackData { get; set; }
    }

    [System.Serializable]
    [System.Obsolete("This DTO will be removed after adding updated fields on the server")]
    public class SlotMachineDTO
    {
        public SlotMachineDTO() { }

        /// <summary>
        /// Lower-case names, with JsonProperty giving the same keys "d" and "t".
        /// </summary>
        [JsonProperty("d")] public int d { get; set; }

        [JsonProperty("t")] public int t { get; set; }
    }

    /// <summary>
    /// All three times are ints, unlike SyncTime and booster ticks, which are longs.
    /// </summary>
    public class TimeGroupDTO {
        public TimeGroupDTO() { }
        [JsonProperty("lfs")] public int LastFreeSpin { get; set; }
        [JsonProperty("llt")] public int LastLifeRegenerationEndTime { get; set; }
        [JsonProperty("ult")] public int UnlimLivesEndTime { get; set; }
    }
}

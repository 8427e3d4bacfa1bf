/*
 * Postcard progress nests three levels: storage holds chest progress and passed info points, chest
 * progress holds collections, and each collection holds postcards with an achieved flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DorbeRo.VO;

// ReSharper disable InconsistentNaming

namespace DorbeRo.DTO
{
    public class PoscardCollectionProgressDTO
    {
        /// <summary>
        /// Newtonsoft runs this constructor before reading JSON, so a collection missing a key
        /// keeps an empty id, an empty list or false instead of null.
        /// </summary>
        public PoscardCollectionProgressDTO()
        {
            Id = string.Empty;
            Postcards = new List<PostcardProgressDTO>();
            IsRewardDispatched = false;
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("ps")]
        public List<PostcardProgressDTO> Postcards { get; set; }

        [JsonProperty("ird")]
        public bool IsRewardDispatched { get; set; }
    }

    public class PostcardChestProgressDTO
    {
        /// <summary>
        /// A fresh chest starts with reward index 1 and IsNewPostcardOpened true, and JSON that
        /// omits "di" or "io" leaves those values as they are.
        /// </summary>
        public PostcardChestProgressDTO()
        {
            DispatchRewardIndex = 1;
            IsNewPostcardOpened = true;
            IsNewPostcardAchieved = false;
            Collections = new List<PoscardCollectionProgressDTO>();
        }

        [JsonProperty("io")]
        public bool IsNewPostcardOpened { get; set; }

        [JsonProperty("ia")]
        public bool IsNewPostcardAchieved { get; set; }

        [JsonProperty("cs")]
        public List<PoscardCollectionProgressDTO> Collections { get; set; }

        [JsonProperty("nc")]
        public int NewPostcardsCount { get; set; }

        [JsonProperty("di")]
        public int DispatchRewardIndex { get; set; }

    }

    public class PostcardProgressDTO
    {
        public PostcardProgressDTO()
        {
            Id = string.Empty;
            IsAchieved = false;
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("ia")]
        public bool IsAchieved { get; set; }
    }

    public class PostcardStorageDTO
    {
        /// <summary>
        /// Nothing is set here, so ChestProgress and PassedInfoPointList stay null until read or
        /// assigned.
        /// </summary>
        public PostcardStorageDTO() { }

        [JsonProperty("cp")]
        public PostcardChestProgressDTO ChestProgress { get; set; }

        [JsonProperty("ip")]
        public List<InfoPointProgress> PassedInfoPointList { get; set; }
    }
}

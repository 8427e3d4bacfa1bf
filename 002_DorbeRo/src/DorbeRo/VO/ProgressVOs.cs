/*
 * Data holders for a player's saved progress, the latest level result, tutorial state and the
 * configuration of rewards and chests. PlayerProgress is the root of the saved state: it gathers
 * episode saves, currencies, lives, event progress, settings and many nested DTOs, and its only
 * computed member, currentLevel, derives a level count from the episode saves. Several reward and
 * chest classes use Newtonsoft.Json JsonProperty attributes to map short JSON keys such as "r",
 * "s" and "b" to readable member names. Renaming those keys breaks reading of existing data, while
 * renaming the members does not.
 */
using CustomDebugLogger;
using Match2;
using DorbeRo.Match2;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DorbeRo.VO
{
    /// <summary>
    /// Snapshot of the most recent level try, held in PlayerProgress.lastLevelResult; the stars
    /// from this try and the total stars are kept in separate fields.
    /// </summary>
    public class LastLevelResult
    {
        public bool isHavePendingVictory;

        public bool isNeedStarReward;
        public int score;
        public int starsInThisTry;
        public int stars;
        public PlayMode playMode;
        public bool isLevelComplete;
        public int epNum;
        public int level;
        public int layer;
        public int selectedLevel;
        public string selectedEpisodeName;
        public int attempts;
        public int firstCompletionAttempts;
    }


    public class LevelItem
    {
        public int level;
        public int score;
        public int stars;
        public int moves;
        public int attempts;
        public int firstCompletionAttemps;

        /// <summary>
        /// Marked NonSerialized, so serializers that honor this attribute leave it out, and it is 0
        /// again after the data is loaded.
        /// </summary>
        [NonSerialized]
        public int starsToAdd = 0;
    }

    public class LevelProgress
    {
        public int episodeID;
        public int levelNumber;
        public int bestScore;
        public int starsCount;
    }

    /// <summary>
    /// Serializable, so serializers that require this attribute, such as Unity's, can handle the
    /// type.
    /// </summary>
    [Serializable]
    public class MetaTutorialProgressItem
    {
        public int Level;
        public bool Complete;
    }

    public class PlayerProgress
    {
        public bool isFirstGameSession;
        public float bankLastPurchasePrice;
        public DateTime bankLastPurchaseDate;
        public bool bankDisableConfirmPurchase;
        public int purchaseSequenceNumber;
        public int currentLevel
        {
            // The sum runs over every episode save: a passed episode adds its full levelCount, and
            // any other episode adds the number of entries in its levelItemList. For example, one
            // passed episode with levelCount 20 and one open episode with 5 items give 25. Each
            // read also writes an error entry to the log, and a null completed dictionary makes
            // the foreach throw.
            get
            {
                int res = 0;
                DebugLogger.E("This should be in the model", LogColor.Red);
                foreach (KeyValuePair<int, EpisodeSaveData> item in this.completed)
                {
                    EpisodeSaveData epSave = item.Value;
                    if (epSave.IsEpisodePassed)
                    {
                        res += epSave.levelCount;
                    }
                    else
                    {
                        res += epSave.levelItemList.Count;
                    }
                }
                // Keeps the result between 0 and 40; for example, three passed episodes of 20
                // levels sum to 60, which is returned as 40.
                res = Mathf.Clamp(res, 0, 40);
                return res;
            }
        }
        public int worldLevel;
        /// <summary>
        /// currentLevel reads only the values of this dictionary, so its int keys have no effect on
        /// that count.
        /// </summary>
        public Dictionary<int, EpisodeSaveData> completed;
        public List<InfoPointProgress> passedInfoPointList;
        public bool wasMapVisited;
        public bool needShowSelectNewEpisode;
        public int selectedEpisodeNumber;
        public int lastOpenedEpisodeNumber;
        public int levelNumber;
        public string fbId;
        public Dictionary<string, string> social;
        public long deviceId;
        public string topScoresUserActivationDate;
        public string topScoresUserStartFlowState;
        public int topScoresUserAccumulatedTicks;
        public int coins;
        public int stars;
        public int starChestsOpen;
        public bool isStarChestAvailableToOpen;
        public ActiveABTestDTO abTest;
        public LastLevelResult lastLevelResult;
        public Dictionary<GeneralItemId, int> purchases;
        public List<GeneralItemId> openElements;
        public List<MetaTutorialProgressItem> metaTutorial;
        public List<TutorialVO> tutorial;
        /// <summary>
        /// Separate from the completed dictionary above: this holds per-level LevelProgress
        /// records, and the two fields are not linked in this class.
        /// </summary>
        public List<LevelProgress> complete;
        public DateTime lastFreeSpin;
        public int slotMachineUses;
        public int premiumSlotMachineUses;
        public CrownRushDTO crownRushDatas;
        public TreasureChestDTO treasureChestDatas;
        public ProjectSettings projectSettings;
        public string chosenAccount;
        public int lifesCount;
        public DateTime lastLifeTime;
        public DateTime unlimitedLifeTimeEnding;
        public int unlimTimeTick;
        public int cdnRevision;
        public int assetbundlesVersion;
        public int serverRevision;
        public ConflictResponseDTO conflict;
        public Promo promo;
        public Failed failLev;
        public InfinityBooster infinityBooster;
        public DateTime hillClimbPreviousLifeEarnedTime;
        public HillClimbProgressDTO hcProgress;
        public int hcEventWinTryCount;
        public PostcardProgressDTO postcard;

        public PostcardChestProgressDTO postcardChest;

        public List<string> bankTransactionLocations;
        public Item attemptsLevel;

        public DDAProgress ddaProgress;
        public int noMoreLivesShowForLevelSequence;
        public List<Locations> eventsAvailabilities;
        public long dayInstal;
        public bool isFirstRewardDispatched;
        public string nickName;
    }
    public class ProjectSettings
    {
        public bool music;
        public bool sound;
        public bool notification;
        public GameLanguage gameLanguage;
    }
    public class Promo
    {
        public List<PromoDTO> promoActions;
        public int sinceLastPromo;
        public string uidActivePromo;
        public int timeAction;
    }

    [Serializable]
    public class TutorialVO
    {
        public string Episode;
        public int Level;
        public bool Complete;
    }
    /// <summary>
    /// Read from JSON of the form {"r": [...]}, where each entry is a SystemRewardItem.
    /// </summary>
    public class ResetRewardVO
    {
        [JsonProperty("r")]
        public List<SystemRewardItem> Rewards;
    }
    /// <summary>
    /// Recursive shape: each UniqReward holds another SystemRewardItem in its Reward field, so one
    /// reward can carry nested per-player rewards. Boosters is a property with int keys and int
    /// values, under the JSON key "b".
    /// </summary>
    public class SystemRewardItem
    {
        [JsonProperty("id")]
        public string ID;
        [JsonProperty("b")]
        public Dictionary<int, int> Boosters { get; set; }
        [JsonProperty("m")]
        public string Message;
        [JsonProperty("ur")]
        public List<UniqReward> UniqReward;
    }

    /// <summary>
    /// Pairs the player id strings in Players (key "p") with the reward in Reward (key "rs").
    /// </summary>
    public class UniqReward
    {
        [JsonProperty("p")]
        public List<string> Players;
        [JsonProperty("rs")]
        public SystemRewardItem Reward;
    }

    public class RewardGroup
    {
        public List<string> Reward;
        public List<RewardItem> RewardBoosters;
        public Sprite PresentImage;
    }

    [Serializable]
    public class RewardItem
    {
        public GeneralItemId Id;
        public int Quantity;
    }

    [Serializable]
    public class StarChestsJson
    {
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft.Json matches it by the member name; when the JSON has
        /// no such key, it keeps its default of true.
        /// </summary>
        public bool IsOn = true;

        [JsonProperty("s")]
        public int StarsNeed;

        [JsonProperty("starChests")]
        public List<StarChestVO> AllChests;
    }

    [Serializable]
    public class StarChestVO
    {
        [JsonProperty("id")]
        public int Id;

        [JsonProperty("pId")]
        public string PictureId;

        [JsonProperty("r")]
        public List<RewardItem> Rewards;
    }

    /// <summary>
    /// Adds goal data, a done flag and a displayed count to BaseDataVO.
    /// </summary>
    public class TargetElementDataVO : BaseDataVO
    {
        public LevelGoalInfo GoalVO;
        public bool IsDone;
        public int DisplayCount;
    }

    [Serializable]
    public class TreasureChestJson
    {
        [JsonProperty("enabled")]
        public bool Enabled;

        [JsonProperty("startLevel")]
        public int StartLevel;

        [JsonProperty("allLevels")]
        public List<TreasureChestVO> ChestsVO;
    }

    [Serializable]
    public class TreasureChestVO
    {
        /// <summary>
        /// The JSON key here is "ID" in capitals, while StarChestVO uses "id"; each mapping must
        /// match its own data source.
        /// </summary>
        [JsonProperty("ID")]
        public int Id;

        [JsonProperty("levelsDelta")]
        public int LevelsDelta;

        [JsonProperty("reward")]
        public List<RewardItem> Reward;
    }
    
}

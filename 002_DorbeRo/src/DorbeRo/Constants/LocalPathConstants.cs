/*
 * Names for locally stored data, plus a table pairing some of those names with the types
 * registered for them. Also holds the base folders for streaming-assets and persistent data, both
 * copied from CommonConstants.
 */
using System;
using System.Collections.Generic;
using DorbeRo.VO;
using DorbeRo.VO.Bank;
using Traveling.VO.CDN;
using Traveling.HillClimb;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.Constants;

namespace DorbeRo.Constants
{
    public class LocalPathConstants
    {
        public const string APP_DATA = "AppData";
        public const string LEVELS_JSON_FOLDER = "Json";
        public const string HILL_CLIMB_LEVELS = "HillClimb";
        public const string PLAYER_PROGRESS = "PlayerProgress";

        public const string LEGACY_POSTFIX = "Legacy";
        public const string MANIFEST_CDN = "ManifestCDN";
        public const string STORE_INFO = "StoreInfo";
        public const string OFFLINE = "Offline";
        public const string CONFIG = "Config";
        public const string ADS_CONFIG = "AdsConfig";
        /// <summary>
        /// Format string: string.Format(WHEEL_OF_FORTUNE, "X") gives "WheelOfFortuneXSpinConfig".
        /// </summary>
        public const string WHEEL_OF_FORTUNE = "WheelOfFortune{0}SpinConfig";
        public const string SLOT_MACHINE = "SlotMachine";
        public const string STAR_CHESTS = "StarChests";
        public const string CROWN_RUSH = "CrownRush";
        public const string TREASURE_CHEST = "TreasureChest";
        public const string POSTCARD_CHEST = "PostcardChest";
        public const string TOP_SCORES = "TopScores";
        public const string HILL_CLIMB_CONFIG = "HillClimbConfig";
        public const string SHOP_DATA = "ShopData";
        public const string BANK_DATA = "BankData";
        public const string BANK_PRODUCT_CONFIG = "BankProductConfig";
        public const string ANALYTICS_DATA = "AnalyticsData";
        public const string FRIENDS_CACHED = "Friends_cached";
        /// <summary>
        /// Keys must be unique, because a duplicate in this initializer throws during type
        /// initialization and every later use of the class then fails. Only the field is readonly,
        /// so entries can still be added or removed at runtime. The two literal keys hold the same
        /// text as MapConsts.EpisodesManifest and MapConsts.PostcardCollectionManifest.
        /// </summary>
        public static readonly Dictionary<string, Type> RegisteredBinaryTypes = new Dictionary<string, Type>
        {
            {CONFIG, typeof(ConfigJson)},
            {BANK_PRODUCT_CONFIG, typeof(BankProductConfig)},
            {ADS_CONFIG, typeof(AdsConfig)},
            {MANIFEST_CDN, typeof(ManifestCDNVO)},
            {CROWN_RUSH, typeof(CrownRushJson)},
            {HILL_CLIMB_CONFIG, typeof(HillClimbConfigDTO)},
            {STAR_CHESTS, typeof(StarChestsJson)},
            {TREASURE_CHEST, typeof(TreasureChestJson)},
            {"EpisodesManifest", typeof(List<string>)},
            {"EpisodesPostcardsManifest", typeof(List<string>)},
        };

        /// <summary>
        /// Both copy CommonConstants paths when this type initializes, which also triggers
        /// CommonConstants' own initialization.
        /// </summary>
        public static readonly string JSON_STREAMING_ASSETS = CommonConstants.StreamingAssetsPath;
        public static readonly string APPLICATION = CommonConstants.PersistentDataPath;

        public const string AB_TEST = "ABTest";
        public const string AB_TEST_FOLDER = "ABTests/";

        /// <summary>
        /// Returns the persistent data path, not the streaming-assets one.
        /// </summary>
        public static string JSON { get { return APPLICATION; } }
    }

}

/*
 * Root Json.NET shape of an old-format level file. It holds a grid of TypeName cells, goals, moves
 * and fail rate each stored as three separate fields, and option lists built from LegacyElement
 * types. Most fields bind by their own names, and four bind to short keys. Values that LevelConfig
 * groups into VariantProperty and LevelCommonOptions sit here as flat fields.
 */
using System.Collections.Generic;
using Match2.Data;
using Newtonsoft.Json;

namespace Match2.Legacy
{
    using Data;
    public class LegacyLevelConfig
    {
        public List<List<LegacyElement.TypeName>> itemsField;
        public List<LegacyElement.GoalLevel> goalsLevel;
        public bool cascade;
        public List<int> starsScore;
        public int steps;
        public int lowerSteps;
        public int upperSteps;
        public float failRate;
        public float lowerFailRate;
        public float upperFailRate;
        public int ability;
        public List<LegacyElement.OptionColor> colorOption;
        /// <summary>
        /// Uses ColorConfigOld. The configs inside colorConditions use LegacyElement.ColorConfig
        /// with "oc", "num" and "en" keys instead.
        /// </summary>
        public List<LegacyElement.ColorConfigOld> colorConfig;
        public Dictionary<int, LegacyElement.GroupColor> groupColor;
        public List<List<LegacyElement.OptionColorOld>> alternativeColorOptions;
        public List<List<LegacyElement.ColorConfigOld>> alternativeColorConfigs;
        public List<List<LegacyElement.ColorCondition>> alternativeColorConditions;
        public List<Matrix> endGoals;
        public List<LegacyElement.DynamicOptions> dynamicOption;
        public List<LegacyElement.PowerUpPercent> powerUp;
        public List<LegacyElement.SettingsElements> obstacleSettings;

        /// <summary>
        /// This is the current Data.FileChangeData class, not a legacy shape.
        /// </summary>
        [JsonProperty("fcd")]
        public FileChangeData fileChangeData;

        [JsonProperty("laC")]
        public List<LegacyElement.PercentColor> levelAbilityColors;

        [JsonProperty("edMC")]
        public List<LegacyElement.DropMultiCell> endDropMultiCell;

        [JsonProperty("cCond")]
        public List<LegacyElement.ColorCondition> colorConditions;
    }
}

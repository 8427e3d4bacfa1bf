/*
 * Shared numeric settings, durations, tolerances and storage paths. The paths are built from
 * Unity's persistent and streaming-assets folders when the class is first used.
 */
using UnityEngine;


namespace DorbeRo.Constants
{
    public class CommonConstants
    {
        public const int CURRENT_LEVEL_TO_VISIBLE_LEVEL = 1;
        public const int INITIAL_TUTORIAL_LEVELS_COUNT = 2;

        public readonly static int LEVEL_ABILITY_START = 12;

        public const float LoadingWindowFadeInOutDuration = 1f;
        public const float LoadingMatch2FadeInOutDuration = 1f;
        public const float TutorialLevelAbilitySpawnTIme = 1.5f;
        public const float TutorialElementsFadeInTime = 0.4f;
        public const float TutorialRepeatActionDelay = 0.1f;

        public const float HintDelay = 1f;
        public const float LoseWarningHintDelay = 1f;

        /// <summary>
        /// Tolerance for float comparisons; ProjectSettingsConstants declares the same value.
        /// </summary>
        public const float FLOAT_TOLERANCE = 0.00001f;

        /// <summary>
        /// Both are read once, at type initialization, and are plain static fields that code can
        /// reassign.
        /// </summary>
        public static string PersistentDataPath = Application.persistentDataPath;
        public static string StreamingAssetsPath = Application.streamingAssetsPath;

        public static readonly string ModelStoreFolderName = "Unity";
        public static readonly string OldModelsStoreName = "ff82f0f4bfd9d7796b34cd89393caff8";
        public static readonly string ModelsStoreName = "ff82f0f4bfd9d7796b34cd89393caff9";
        /// <summary>
        /// Static fields initialize in textual order, so these must stay below the fields they use.
        /// For a persistent path P, the folder is P/Unity/ and the store path is P/Unity/ followed
        /// by ModelsStoreName.
        /// </summary>
        public static readonly string ModelsStoreFolder = PersistentDataPath + "/" + ModelStoreFolderName + "/";
        public static readonly string ModelsStorePath = ModelsStoreFolder + ModelsStoreName;
        public static readonly string ModelsJsonFormat = ".json";
        public static readonly string ModelsBinaryFormat = ".dat";

        public static readonly string SupportEmail = "support@studio.example";

        public static readonly string DefaultEpisodeName = "Episode_1_";

        public static readonly string FacebookServerName = "fb";

        public static readonly string CurrencyUSD = "USD";
    }
}

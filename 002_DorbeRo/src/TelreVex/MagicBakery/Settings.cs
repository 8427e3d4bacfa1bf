/*
 * Project-wide settings asset: version strings for asset bundles, purchases and postcards, a
 * manifest number, a float tolerance, the save password and episode sizes for the map, plus
 * prefabs, sprites and a curve. Private fields are exposed through read-only properties that
 * return them unchanged. LevelFinalizationSettings groups the power-up list and projectile timing
 * values, and Score pairs an item type with a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery
{
    [CreateAssetMenu]
    public class Settings : ScriptableObject
    {
        [SerializeField]
        private uint _manifestVersion;

        #region Common info
        [Header("Common info")]
        [SerializeField]
        private string _unityVersion = "2017.4.9f1";

        [SerializeField]
        private float _floatTolerance = 1e-05f;
        #endregion

        #region Asset bundles
        [Header("Asset bundles")]
        [SerializeField]
        private string _assetBundleVersion = "build176";
        #endregion

        #region Save encryption

        [Header("Save encryption")]
        [SerializeField]
        private string _savePassword; 
        #endregion

        #region Purchases
        [Header("Purchases")]
        [SerializeField]
        private string _purchasesVersion = "build97"; 
        #endregion

        #region Postcards
        [Header("Postcards")]
        [SerializeField]
        private string _postcardVersion = "3"; 
        #endregion

        #region Map
        [Header("Map")]
        [SerializeField]
        private int _levelsInEpisode = 40;

        [SerializeField]
        private int _levelsInFirstEpisode = 20; 
        #endregion

        #region Others
        [Header("Others")]
        public GameObject stateManagerPrefab;

        public GameObject tutorialFade;

        public GameObject characterPrefab;

        public Material textMeshProGrayScale;


        /// <summary>
        /// Each Score entry pairs an item type with its prefab.
        /// </summary>
        public List<Score> score;

        public Sprite greenPriceLabel;

        public Sprite redPriceLabel;

        public Sprite defaultSendReciveIcon;
        public Sprite defaultFbIcon;
        public Sprite alternativeFbIcon;


        public Sprite first_place_crown;
        public Sprite second_place_crown;
        public Sprite third_place_crown;
        public Sprite standart_crown;

        public AnimationCurve curveMoveItemsToGoal;

        [System.Serializable]
        public class EpisodeArt
        {
            public string idEpisode;
            public Sprite back;
        }

        /// <summary>
        /// Episode backgrounds keyed by the idEpisode string.
        /// </summary>
        public List<EpisodeArt> episodes;

        [SerializeField]
        private LevelFinalizationSettings _levelFinalizationSettings;
        #endregion


        [SerializeField]
        public Shader waterShader;

        public string UnityVersion
        {
            get
            {
                return _unityVersion;
            }
        }

        public float FloatTolerance
        {
            get
            {
                return _floatTolerance;
            }
        }

        public string AssetBundleVersion
        {
            get
            {
                return _assetBundleVersion;
            }
        }

        public uint ManifestVersion
        {
            get
            {
                return _manifestVersion;
            }
        }

        public string PurchasesVersion
        {
            get
            {
                return _purchasesVersion;
            }
        }

        public string PostcardVersion
        {
            get
            {
                return _postcardVersion;
            }
        }

        public int LevelsInEpisode
        {
            get
            {
                return _levelsInEpisode;
            }
        }

        public int LevelsInFirstEpisode
        {
            get
            {
                return _levelsInFirstEpisode;
            }
        }

        public string SavePassword
        {
            get
            {
                return _savePassword;
            }
        }

        public LevelFinalizationSettings LevelFinalizationSettings
        {
            get
            {
                return _levelFinalizationSettings;
            }
        }
    }






    /// <summary>
    /// Pairs one EnumsGame.TypeItem with a prefab for the score list in Settings.
    /// </summary>
    [System.Serializable]
    public class Score
    {
        public EnumsGame.TypeItem type;
        public GameObject prefab;
    }






    /// <summary>
    /// Power-up ids and projectile timing values for level finalization.
    /// </summary>
    [System.Serializable]
    public class LevelFinalizationSettings
    {
        /// <summary>
        /// Default list of three power-up id strings; GeneratedPowerUps returns this same list, so
        /// changes made through it alter the settings.
        /// </summary>
        [SerializeField]
        private List<string> _generatedPowerUps = new List<string>() 
        { 
            "bomb", 
            "lineHor", 
            "lineVert" 
        };

        /// <summary>
        /// Range limits only Inspector input to 0.01–1; code can still store other values.
        /// </summary>
        [Range(0.01f, 1f)]
        [SerializeField]
        private float _basicProjectileFlightDuration = 0.25f;
        /// <summary>
        /// Default 0.15, below the basic 0.25.
        /// </summary>
        [Range(0.01f, 1f)]
        [SerializeField]
        private float _increasedProjectileFlightDuration = 0.15f;

        [Range(0.01f, 1f)]
        [SerializeField]
        private float _basicProjectilesSpawnDelay = 0.5f;
        /// <summary>
        /// Default 0.25, half the basic 0.5.
        /// </summary>
        [Range(0.01f, 1f)]
        [SerializeField]
        private float _increasedProjectilesSpawnDelay = 0.25f;

        /// <summary>
        /// Integer with default 7 and no Range limit, read through
        /// ProjectilesAnimationIncreaseThreshold.
        /// </summary>
        [SerializeField]
        private int _projectilesAnimationIncreaseThreshold = 7;

        public List<string> GeneratedPowerUps
        {
            get
            {
                return _generatedPowerUps;
            }
        }

        public int ProjectilesAnimationIncreaseThreshold
        {
            get
            {
                return _projectilesAnimationIncreaseThreshold;
            }
        }

        public float BasicProjectileFlightDuration
        {
            get
            {
                return _basicProjectileFlightDuration;
            }
        }

        public float IncreasedProjectileFlightDuration
        {
            get
            {
                return _increasedProjectileFlightDuration;
            }
        }

        public float BasicProjectilesSpawnDelay
        {
            get
            {
                return _basicProjectilesSpawnDelay;
            }
        }

        public float IncreasedProjectilesSpawnDelay
        {
            get
            {
                return _increasedProjectilesSpawnDelay;
            }
        }
    }
}

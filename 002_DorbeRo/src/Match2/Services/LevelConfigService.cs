/*
 * Loads one level's JSON through IFileSystemService, deserializes it into LevelConfig with
 * Json.NET, and serves its parts to the game. Initialize loads the level reported by
 * LevelController.CountLevel. A successful Load sets IsLoaded, then hands the base move count and
 * goals to SpriteServices and LevelControllerService. Getters guarded by IsLoaded throw
 * ServiceNotInitializedException until a load succeeds. Load builds its path from the directory
 * and source chosen by SetLevelConfigDirectoryPath, which default to "Json/" and the default
 * DirectoryLoad value.
 */
using System;
using System.IO;
using System.Text;
using Match2.Converter;
using Match2.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Match2.Services
{
    using Data;
    /// <summary>
    /// Thrown by the guarded getters when no config is loaded.
    /// </summary>
    public class ServiceNotInitializedException : Exception
    {
        public ServiceNotInitializedException()
            : base("Error! Service is not initialized! You Need to initialize component via Init method!")
        {
        }
    }

    public class LevelConfigService : BaseService, ILevelConfigService
    {
        public const string LEVEL_CONVERT_PATH = "Json/";
        /// <summary>
        /// "{0}" is later replaced by the level number, plus ".json" for streaming assets.
        /// </summary>
        protected string LEVEL_CONFIG_FILE_NAME = "level_{0}";
        public string LEVEL_CONFIGS_DIRECTORY_PATH = "Json/";
        public string LEVEL_CONFIGS_FILE_PATH;

        private LevelConfig _config;

        /// <summary>
        /// Instance creates this lazily with Activator from Config.LcType. That type must be this
        /// class or a subclass with a public parameterless constructor, or the cast or creation
        /// throws.
        /// </summary>
        private static LevelConfigService _instance;

        private DirectoryLoad _directory;

        /// <summary>
        /// Bound to the shared FileSystemService singleton when the instance is constructed.
        /// </summary>
        private IFileSystemService _fileSystemService = FileSystemService.singleton;

        public LevelConfigService()
        {
        }

        public bool IsLoaded { get; private set; }

        public static LevelConfigService Instance
        {
            get
            {
                if (_instance == null)
                    _instance = (LevelConfigService)Activator.CreateInstance(Config.LcType);
                return _instance;
            }
        }

        protected override void Initialize()
        {
            Load(_services.LevelController.CountLevel);
        }

        public void SetLevelConfigDirectoryPath(string path, DirectoryLoad directory)
        {
            // Resources paths stay relative. Any other source is prefixed with
            // Application.streamingAssetsPath.
            if (directory == DirectoryLoad.Resources)
                LEVEL_CONFIGS_DIRECTORY_PATH = path + "/";
            else
                LEVEL_CONFIGS_DIRECTORY_PATH = Application.streamingAssetsPath + "/" + path + "/";
            _directory = directory;
        }

        public void Load(int levelNumber)
        {
            // Recomputed on every Load, so a directory change made after an earlier load takes
            // effect.
            LEVEL_CONFIGS_FILE_PATH = LEVEL_CONFIGS_DIRECTORY_PATH + LEVEL_CONFIG_FILE_NAME;
            // Clearing first means a failed load cannot leave an earlier level's config in place.
            UnLoad();
            // Read and parse failures are logged and swallowed. C# requires the specific catches
            // to come before the general one.
            try
            {
                var jsonConfig = GetConfigJson(levelNumber);
                var setting = new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.Ignore };
                _config = JsonConvert.DeserializeObject<LevelConfig>(jsonConfig, setting);
            }
            catch (IOException exception)
            {
                Debug.LogError("Error! Cannot load config file : " + exception.Message);
            }
            catch (JsonSerializationException exception)
            {
                Debug.LogError("Error! Cannot deserialize config json : " + exception.Message);
            }
            catch (Exception exception)
            {
                Debug.LogError("Error! " + exception.Message);
            }

            // After a failure, which is only logged, _config stays null and IsLoaded stays false,
            // so the getters below throw ServiceNotInitializedException.
            if (_config == null) return;
            // IsLoaded must be set before the calls below, because GetMoves and GetGoals throw
            // while it is false.
            IsLoaded = true;
            SpriteServices.Instance.LoadSpriteWithConfig(this);
            LevelControllerService.Instance.CreateConfig(GetMoves().Basic, GetGoals());
        }

        /// <summary>
        /// Virtual, so a subclass chosen through Config.LcType can supply the JSON another way.
        /// </summary>
        protected virtual string GetConfigJson(int levelNumber)
        {
            var fileName = levelNumber.ToString();
            if (_directory == DirectoryLoad.StreamingAssets)
                fileName += ".json";
            // With the streaming-assets path "Levels", level 7 becomes streamingAssetsPath +
            // "/Levels/level_7.json". Under Resources it becomes "Levels/level_7".
            var path = string.Format(LEVEL_CONFIGS_FILE_PATH, fileName);
            return _fileSystemService.GetFile(path, _directory);
        }

        /// <summary>
        /// For Resources, this appends "Level_" and the number to the given path. For streaming
        /// assets, it passes the file text through LevelConfigConverter.Convert before
        /// deserializing. Unlike Load, it neither clears the old config first nor catches
        /// exceptions.
        /// </summary>
        private void LoadFileAtWindow(int levelNumber, string path,
            DirectoryLoad directory = DirectoryLoad.StreamingAssets)
        {
            if (directory == DirectoryLoad.Resources)
                path += "Level_" + levelNumber;
            var file = _fileSystemService.GetFile(path, directory);
            var converter = new LevelConfigConverter();
            var setting = new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.Ignore };
            if (directory == DirectoryLoad.StreamingAssets)
                _config = JsonConvert.DeserializeObject<LevelConfig>(converter.Convert(file), setting);
            else
                _config = JsonConvert.DeserializeObject<LevelConfig>(file, setting);
            IsLoaded = true;
            SpriteServices.Instance.LoadSpriteWithConfig(this);
            LevelControllerService.Instance.CreateConfig(GetMoves().Basic, GetGoals());
        }

        public void UnLoad()
        {
            IsLoaded = false;
            _config = null;
        }

        /// <summary>
        /// Checks each cell and its direct child, but not a child's child, and returns at the first
        /// match. It throws through GetFillElements when nothing is loaded.
        /// </summary>
        public bool IsTypeContains(ElementTypes type)
        {
            var fillElements = GetFillElements();
            for (var x = 0; x < fillElements.GetLength(0); x++)
                for (var y = 0; y < fillElements.GetLength(1); y++)
                {
                    var element = fillElements[x, y];
                    if (element.Type == type)
                        return true;
                    var childElement = element.ChildElement;
                    if (childElement != null && childElement.Type == type)
                        return true;
                }


            return false;
        }

        /// <summary>
        /// Counts only top-level cell types and ignores ChildElement. A Regular cell holding a Bomb
        /// child makes IsTypeContains(Bomb) true but adds nothing to this count.
        /// </summary>
        public int ElementsCount(ElementTypes type)
        {
            var count = 0;
            var fillElements = GetFillElements();
            for (var x = 0; x < fillElements.GetLength(0); x++)
                for (var y = 0; y < fillElements.GetLength(1); y++)
                    if (fillElements[x, y].Type == type)
                        count++;

            return count;
        }

        public global::System.Collections.Generic.List<Matrix> GetDropDownPoints()
        {
            // Unlike the guarded getters, this and the other option getters read _config directly,
            // so they require a successful Load first.
            return _config.LevelOptions.EndGoals;
        }

        public global::System.Collections.Generic.List<DropMultiCell> GetBigDropDownPoint()
        {
            return _config.LevelOptions.EndDropMultiCell;
        }

        public Element[,] GetFillElements()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.FillElements;
        }

        public VariantProperty<int> GetMoves()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.Moves;
        }

        public VariantProperty<float> GetFailRate()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.FailRate;
        }


        public global::System.Collections.Generic.List<LevelGoal> GetGoals()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.Goals;
        }

        public global::System.Collections.Generic.List<int> GetStarsScores()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.StarsScores;
        }

        public global::System.Collections.Generic.List<string> GetRequiredSystems()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.RequiredSystems;
        }

        public LevelCommonOptions LevelOptions()
        {
            if (!IsLoaded) throw new ServiceNotInitializedException();
            return _config.LevelOptions;
        }

        /// <summary>
        /// Appends the enum names with no separator and lowercases the result. A Bomb with no color
        /// yields "bomb", and a colored Regular yields "regular" followed by the lowercased color
        /// name.
        /// </summary>
        public string GenerateResourceIdFromElement(Element element)
        {
            var resourceId = new StringBuilder();
            resourceId.Append(element.Type);
            if (element.Color != ElementColors.None) resourceId.Append(element.Color);
            return resourceId.ToString().ToLower();
        }

        public float GetLevelAbilityTargetPoints()
        {
            return _config.LevelOptions.Ability;
        }

        public global::System.Collections.Generic.List<PercentColor> GetLevelAbilityPercentColor()
        {
            return _config.LevelOptions.LevelAbilityColors;
        }

        public global::System.Collections.Generic.List<PowerUpPercent> GetLevelPowerUpPercent()
        {
            return _config.LevelOptions.PowerUp;
        }

        /// <summary>
        /// Disposing does not unload. The current config and IsLoaded keep their values.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}

/*
 * Base fixture for the DDA command tests. Before each test, SetUp builds four Resources paths from
 * the subclass's GetTestableModuleName, loads the JSON TextAssets and deserializes them with
 * Json.NET into player progress, DDA properties and the calculated and next level configs.
 * TearDown sets all of them to null again, so every test starts from freshly loaded data.
 */
using NUnit.Framework;
using Newtonsoft.Json;
using UnityEngine;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Base class for <see cref="DDACommand"/> unit-tests
    /// </summary>
    [TestFixture(Category = "DynamicDifficultyAdjusment")]
    public abstract class DDACommandTests
    {
        /// <summary>
        /// Commands receive this object through SetPlayerProgress and write into it, so the
        /// assertions read results from here.
        /// </summary>
        protected PlayerProgress Progress { get; private set; }
        protected DDAPropertiesJSON Properties { get; private set; }
        protected LevelConfig CalculatedLevelConfig { get; private set; }
        protected LevelConfig NextLevelConfig { get; private set; }

        private string PlayerProgressPath;
        private string DDAPropertiesPath;
        private string CalculatedlevelConfigPath;
        private string NextLevelConfigPath;
        
        /// <summary>
        /// Relative to a Unity Resources folder; Resources.Load takes paths without a file
        /// extension.
        /// </summary>
        private const string InputSourcesPath = "Tests/DDA/";

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        protected DDACommandTests()
        {

        }

        #endregion
        #region Test Set Up/Tear Down Methods

        /// <summary>
        /// A method to set up the test environment
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            SetupInputProperties();
        }

        /// <summary>
        /// A method to clean up after the unit-test
        /// </summary>
        [TearDown]
        public void TearDown()
        {
            CleanupInputProperties();
        }

        #endregion
        #region GetTestableModuleName

        /// <summary>
        /// A method to obtain the name of the testable module
        /// </summary>
        protected abstract string GetTestableModuleName();

        #endregion
        protected virtual void SetupInputProperties()
        {
            // The folder is the tested type's full name, namespace included, so it must match that
            // name exactly; e.g. this path ends in "/PlayerProgress" via nameof.
            PlayerProgressPath = InputSourcesPath + GetTestableModuleName() + "/" + nameof(PlayerProgress);
            DDAPropertiesPath = InputSourcesPath + GetTestableModuleName() + "/DDAProperties";
            CalculatedlevelConfigPath = InputSourcesPath + GetTestableModuleName() + "/CalculatedLevelConfig";
            NextLevelConfigPath = InputSourcesPath + GetTestableModuleName() + "/NextLevelConfig";
            
            // Resources.Load returns null for a missing asset, and the .text reads below then
            // throw, failing the test in SetUp.
            TextAsset sourceJSONFilePlayerProgress = Resources.Load<TextAsset>(PlayerProgressPath);
            TextAsset sourceJSONFileDDAProperties = Resources.Load<TextAsset>(DDAPropertiesPath);
            TextAsset sourceJSONFileCalculatedLevelConfig = Resources.Load<TextAsset>(CalculatedlevelConfigPath);
            TextAsset sourceJSONFileNexLevelConfig = Resources.Load<TextAsset>(NextLevelConfigPath);
            
            // A fresh deserialization for every test means changes made by Execute in one test
            // never reach another.
            Progress = JsonConvert.DeserializeObject<PlayerProgress>(sourceJSONFilePlayerProgress.text);
            Properties = JsonConvert.DeserializeObject<DDAPropertiesJSON>(sourceJSONFileDDAProperties.text);
            CalculatedLevelConfig = JsonConvert.DeserializeObject<LevelConfig>(sourceJSONFileCalculatedLevelConfig.text);
            NextLevelConfig = JsonConvert.DeserializeObject<LevelConfig>(sourceJSONFileNexLevelConfig.text);
        }
        /// <summary>
        /// Virtual like SetupInputProperties; an override should call the base method, or these
        /// references survive into the next test.
        /// </summary>
        protected virtual void CleanupInputProperties()
        {
            PlayerProgressPath = null;
            DDAPropertiesPath = null;
            CalculatedlevelConfigPath = null;
            NextLevelConfigPath = null;

            Progress = null;
            Properties = null;
            CalculatedLevelConfig = null;
            NextLevelConfig = null;
        }
    }
}

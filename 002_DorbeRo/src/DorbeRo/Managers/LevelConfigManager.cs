/*
 * Loads per-level configuration objects and caches the results per level. A level number becomes a
 * config name through GetNameConfig. GetLevelConfig first tries the active A/B test's per-group
 * file and falls back to the base JSON. The two public lookups memoize the result in separate
 * dictionaries keyed by level. Each load also records in ABLevelType which source served the
 * config, so that value reflects the most recent load rather than a given level.
 */
using Injection;
using System.Collections.Generic;
using System.IO;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public class LevelConfigManager : ILevelConfigManager
    {
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IABTestManager _abTestManager;

        /// <summary>
        /// This is the group of the active A/B test when the last GetLevelConfig call was served by
        /// a test file, and ABConstants.BASIC otherwise. A cache hit in the two lookups does not
        /// update it.
        /// </summary>
        public string ABLevelType {get { return _abLevelType; }}

        private string _abLevelType;

        private LevelConfigVO _levelConfig;
        
        /// <summary>
        /// These caches are keyed by level number and filled independently, so the same level may
        /// be loaded once for each map.
        /// </summary>
        private Dictionary<int, LevelConfigVO> _basicLevelConfigVOs = new Dictionary<int, LevelConfigVO>();
        private Dictionary<int, LevelConfigVO> _hcLevelConfigVOs = new Dictionary<int, LevelConfigVO>();

        public LevelConfigVO BasicLevelConfig(int level)
        {
            if (_basicLevelConfigVOs.ContainsKey(level))
            {
                return _basicLevelConfigVOs[level];
            }
            // The first request for a level loads and stores it; later calls return the same
            // instance without touching storage.
            _basicLevelConfigVOs.Add(level, GetLevelConfig(nameConfig(level)));
            return _basicLevelConfigVOs[level];
        }

        public LevelConfigVO HillClimbLevelConfig(int level)
        {
            if (_hcLevelConfigVOs.ContainsKey(level))
            {
                return _hcLevelConfigVOs[level];
            }
            _hcLevelConfigVOs.Add(level, GetLevelConfig(nameConfig(level)));
            return _hcLevelConfigVOs[level];
        }

        private string nameConfig(int level)
        {
            return GetNameConfig(level);
        }

        public string GetNameConfig(int selectedLevel)
        {
            string nameConfig;
            int configId = selectedLevel;
            // Levels at or beyond the in-game level count all reuse config id 379. For example, if
            // the count were 400, level 450 would yield DefaultEpisodeName + 379.
            if (selectedLevel >= ProjectSettingsConstants.LEVELS_COUNT_INGAME)
            {
                configId = 379;
            }
            nameConfig = CommonConstants.DefaultEpisodeName + configId;
            return nameConfig;
        }

        public LevelConfigVO GetLevelConfig(string nameConfig)
        {
            LevelConfigVO levelConfigVo = null;
            ActiveABTestDTO abTestDTO = _abTestManager.ActiveABTest;

            // The A/B path is tried only once the active test has loaded. LoadData gets fullpath
            // true here, so the combined test path is used as given, no streaming-assets fallback
            // happens, and a missing file yields an empty string that falls through below.
            if (abTestDTO != null && abTestDTO.WasLoaded)
            {
                var abTestLevelJson = _localDataManager.LoadData(GetABTestNameConfig(nameConfig), true);

                if (!string.IsNullOrEmpty(abTestLevelJson))
                {
                    levelConfigVo = _localDataManager.Deserialize<LevelConfigVO>(abTestLevelJson);
                    _abLevelType = abTestDTO.Group;
                }
            }

            // This runs when no test is loaded or the test file was missing or empty. The base
            // file is then looked up by name under the JSON folder.
            if (levelConfigVo == null)
            {
                var configBaseJson = _localDataManager.LoadData(nameConfig, false);
                levelConfigVo = _localDataManager.Deserialize<LevelConfigVO>(configBaseJson);
                _abLevelType = ABConstants.BASIC;
            }

            return levelConfigVo;
        }

        public string GetABTestNameConfig(string nameConfig)
        {
            var abTest = _abTestManager.ActiveABTest;

            if (abTest != null)
            {
                var path = LocalPathConstants.APPLICATION;
                // The path is built as APPLICATION/ABTests/{Id}/{Group}/{nameConfig}, and LoadData
                // appends the JSON extension if it is absent.
                return Path.Combine(path, "ABTests/" + abTest.Id + "/" + abTest.Group + "/" + nameConfig);
            }

            return string.Empty;
        }
    }
}

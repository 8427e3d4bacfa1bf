using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Loads a level config into the editor's field and settings panels, and gathers them back
    /// into the config, saved under its name in the editor's files.
    /// </summary>
    public class DataLevelConfig : MonoBehaviour
    {
        public static event Action<int, int> OnLevelLoaded = (episode, level) => { };

        [Serializable]
        private class GoalCount
        {
            public GoalLevel goal;
            public InputField count;
        }

        [SerializeField] private FieldController _field;
        [SerializeField] private ColorGroupControll _colorGroups;
        [SerializeField] private EpisodeControll _episodes;
        [SerializeField] private LevelAbility _levelAbility;
        [SerializeField] private ChooseColor _colorOption;
        [SerializeField] private ColorConfigSettings _colorConfig;
        [SerializeField] private ColorConditionsSettings _colorConditions;
        [SerializeField] private ChoosePowerUpLine _powerUp;
        [SerializeField] private IndividualSettingsObstacle _obstacleSettings;
        [SerializeField] private ComplexityLevelController _complexity;
        [SerializeField] private LevelChangeInfoController _changeInfo;
        [SerializeField] private List<ItemDymanicDrop> _dynamicDrops = new List<ItemDymanicDrop>();
        /// <summary> One row a goal kind; a goal is saved when its count is above 0. </summary>
        [SerializeField] private List<GoalCount> _goals = new List<GoalCount>();
        /// <summary> Scores for one, two and three stars. </summary>
        [SerializeField] private List<InputField> _starsScore = new List<InputField>();
        [SerializeField] private InputField _steps;
        [SerializeField] private InputField _lowerSteps;
        [SerializeField] private InputField _upperSteps;
        [SerializeField] private InputField _failRate;
        [SerializeField] private InputField _lowerFailRate;
        [SerializeField] private InputField _upperFailRate;
        [SerializeField] private Toggle _cascade;

        private LevelName _levelName;

        private void OnEnable()
        {
            LevelSettings.OnChangeLevel += ChangeLevel;
            SettingsEditorMB.OnLoadConfigStart += ChangeLevel;
            ConfigSettings.OnLoadConfig += LoadConfig;
            LastEpisodePanelController.OnLoadLevelLE += LoadData;
        }

        private void OnDisable()
        {
            LevelSettings.OnChangeLevel -= ChangeLevel;
            SettingsEditorMB.OnLoadConfigStart -= ChangeLevel;
            ConfigSettings.OnLoadConfig -= LoadConfig;
            LastEpisodePanelController.OnLoadLevelLE -= LoadData;
        }

        /// <summary>
        /// Level toggles of the timed episodes raise the same event; only the episode list's own
        /// levels are opened here.
        /// </summary>
        private void ChangeLevel(int numLevel, string nameConfig)
        {
            var episode = EpisodeControll.activeEpisode;
            if (episode == null || (nameConfig != episode.name && !nameConfig.StartsWith("Episode_" + episode.num + "_")))
            {
                return;
            }
            LoadData(numLevel, null);
        }

        private void LoadConfig(string nameConfig)
        {
            LoadData(-1, nameConfig);
        }

        /// <summary>
        /// numLevel opens that level of the chosen episode; -1 opens the config named
        /// nameConfig ("Episode_{episode}_{level}"). A level never saved opens empty.
        /// </summary>
        public void LoadData(int numLevel, string nameConfig)
        {
            if (numLevel >= 0)
            {
                nameConfig = "Episode_" + EpisodeControll.activeEpisode.num + "_" + numLevel;
            }
            if (string.IsNullOrEmpty(nameConfig))
            {
                return;
            }
            string[] words = nameConfig.Split('_');
            _levelName = new LevelName(int.Parse(words[1]), int.Parse(words[2]));
            EditorController.currentConfigName = nameConfig;

            string data = EditorDataConvert.LoadData(nameConfig);
            LevelConfig config = string.IsNullOrEmpty(data) ? new LevelConfig() : EditorDataConvert.Deserialize<LevelConfig>(data);
            SetConfig(config);
            OnLevelLoaded(_levelName.episode, _levelName.level);
        }

        private void SetConfig(LevelConfig config)
        {
            _field.SetFieldConfig(config.itemsField, config.groupColor);
            _colorGroups.SetGroupColors(config.groupColor);
            SetGroupCells(config.groupColor);
            _levelAbility.SetLevelAbility(config.ability);
            _levelAbility.SetColorsLevelAbility(config.levelAbilityColors);
            _colorOption.SetColor(config.colorOption);
            _colorConfig.SetConfigColor(config.colorConfig ?? new List<ColorConfigOld>());
            _colorConditions.SetConditionsColor(config.colorConditions ?? new List<ModelJsonField.ColorCondition>());
            _powerUp.SetSettings(config.powerUp);
            _obstacleSettings.SetSettings(config.obstacleSettings ?? new List<SettingsElements>());
            if (config.FileChangeData != null)
            {
                _changeInfo.SetLevelChangeData(new FileChangeData(config.FileChangeData.Version, config.FileChangeData.Date));
            }
            if (_episodes != null && EpisodeControll.activeEpisode != null)
            {
                _complexity.SetLevelComplexity(_episodes.GetLevelComplexity());
            }
            SetDynamicDrops(config.dynamicOption);

            foreach (var row in _goals)
            {
                var goal = config.goalsLevel?.Find(g => g.type == row.goal.type && g.sub == row.goal.sub && g.color == row.goal.color);
                row.count.text = goal != null ? goal.count.ToString() : "0";
            }
            for (int i = 0; i < _starsScore.Count; i++)
            {
                _starsScore[i].text = config.starsScore != null && i < config.starsScore.Count ? config.starsScore[i].ToString() : "0";
            }
            _steps.text = config.steps.ToString();
            _lowerSteps.text = config.lowerSteps.ToString();
            _upperSteps.text = config.upperSteps.ToString();
            _failRate.text = config.failRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _lowerFailRate.text = config.lowerFailRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _upperFailRate.text = config.upperFailRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _cascade.isOn = config.cascade;
        }

        /// <summary>
        /// The field keeps group cells as plain cells; the groups put them back on their cells,
        /// named "[column_row]".
        /// </summary>
        private void SetGroupCells(Dictionary<int, GroupColor> groupColors)
        {
            var groupItem = FindObjectsOfType<PreferencesTakeItem>().FirstOrDefault(p => p.preferences.type == EnumsGame.TypeItem.colorGroup);
            if (groupColors == null || groupItem == null)
            {
                return;
            }
            foreach (var group in groupColors)
            {
                foreach (var cell in group.Value.cm)
                {
                    var itemCell = _field.transform.Find("[" + cell.y + "_" + cell.x + "]")?.GetComponent<ItemCell>();
                    if (itemCell != null)
                    {
                        var pref = groupItem.preferences.GetClone(groupItem.preferences);
                        pref.numberGroup = group.Key;
                        itemCell.AddSettings(pref, true);
                    }
                }
            }
        }

        private void SetDynamicDrops(List<DynamicOptions> options)
        {
            var palette = FindObjectsOfType<PreferencesTakeItem>();
            foreach (var drop in _dynamicDrops)
            {
                drop.RemoveAllDropItem();
                drop.RemoveAllDropItemColor();
                var option = options?.Find(o => drop.name.EndsWith("_" + o.column));
                if (option == null || option.elements == null)
                {
                    continue;
                }
                foreach (var element in option.elements)
                {
                    var item = palette.FirstOrDefault(p => p.preferences.type.ToString() == element.type && p.preferences.dropItem.ToString() == element.sub);
                    if (item != null)
                    {
                        drop.AddSettings(item.preferences.GetClone(item.preferences), true);
                    }
                }
            }
        }

        public LevelConfig GetConfig()
        {
            var config = new LevelConfig();
            config.levelName = _levelName;
            config.itemsField = _field.GetFieldConfig();
            config.groupColor = _colorGroups.GetGroupColors(_field.GetColorGroups());
            config.endGoals = _field.GetEndGoals();
            config.endDropMultiCell = _field.GetEndDropMultiCell();
            config.goalsLevel = new List<GoalLevel>();
            foreach (var row in _goals)
            {
                int count = ParseInt(row.count.text);
                if (count > 0)
                {
                    var goal = new GoalLevel(row.goal);
                    goal.count = count;
                    config.goalsLevel.Add(goal);
                }
            }
            config.starsScore = _starsScore.Select(s => ParseInt(s.text)).ToList();
            config.steps = ParseInt(_steps.text);
            config.lowerSteps = ParseInt(_lowerSteps.text);
            config.upperSteps = ParseInt(_upperSteps.text);
            config.failRate = ParseFloat(_failRate.text);
            config.lowerFailRate = ParseFloat(_lowerFailRate.text);
            config.upperFailRate = ParseFloat(_upperFailRate.text);
            config.cascade = _cascade.isOn;
            config.ability = _levelAbility.GetLevelAbility();
            config.levelAbilityColors = _levelAbility.GetColorsLevelAbility();
            config.colorOption = _colorOption.GetColors();
            config.colorConfig = _colorConfig.GetColorConfigOld();
            config.colorConditions = _colorConditions.GetColorConditions();
            config.powerUp = _powerUp.GetSettings();
            config.obstacleSettings = _obstacleSettings.GetSettings();
            // Every column is written, those with nothing to drop too: the board looks up each column's entry.
            config.dynamicOption = _dynamicDrops.Select(d => d.GetPreferences()).ToList();
            var change = _changeInfo.GetLevelChangeData();
            if (change != null)
            {
                config.FileChangeData = new global::FileChangeData(change.Version, change.Date);
            }
            return config;
        }

        /// <summary>
        /// Saves the open level; with no level open nothing is saved.
        /// </summary>
        public void SaveData()
        {
            if (string.IsNullOrEmpty(EditorController.currentConfigName))
            {
                Debug.Log("Please, choose episode and level");
                return;
            }
            string data = EditorDataConvert.Serialize(GetConfig());
            EditorDataConvert.SaveData(EditorController.currentConfigName, data, true);
            if (_episodes != null && EpisodeControll.activeEpisode != null)
            {
                _episodes.SetLevelComplexity(_complexity.GetLevelComplexity());
            }
            if (EpisodeControll.activeEpisode != null && EpisodeControll.activeEpisode.num == _levelName.episode)
            {
                SaveGameLevel(data, _levelName.level + EpisodeControll.activeEpisode.countLevel * (_levelName.episode - 1));
            }
        }

        /// <summary>
        /// Writes the level where the game reads it, Json/level_{n}.json in the player's data
        /// folder, in the board's format.
        /// </summary>
        private static void SaveGameLevel(string data, int levelInGame)
        {
            string path = Path.Combine(Application.persistentDataPath, global::Match2.Services.LevelConfigService.LEVEL_CONVERT_PATH, "level_" + levelInGame + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, new global::Match2.Converter.LevelConfigConverter().Convert(data));
        }

        private static int ParseInt(string text)
        {
            int value;
            int.TryParse(text, out value);
            return value;
        }

        private static float ParseFloat(string text)
        {
            float value;
            float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }
    }
}

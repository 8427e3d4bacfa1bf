/*
 * Editor controller for last episodes, which live in the GameDataManager lastEpisode model.
 * Episode names are shown in a dropdown, with one pooled level item per level of the selected
 * episode. Selecting an episode sets the static activeEpisode. A LevelSettings.OnChangeLevel event
 * records the current episode and level, fills the config field and raises OnLoadLevelLE. Adding,
 * removing or replacing episodes, canPlay changes, level configs and global settings are written
 * to the model and then serialized and saved under "LastEpisode". Other views reach this
 * controller through FindObjectOfType.
 */
namespace DorbeRo.Match2Editor
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Common;
    using static Common.LastEpisodeJson;

    public class LastEpisodePanelController : MonoBehaviour
    {
        [SerializeField]
        private Dropdown _dropDown;
        [SerializeField]
        private GameObject _baseItem;
        [SerializeField]
        private ToggleGroup _toggleGroup;
        [SerializeField]
        private InputField _levelConfigField;
        [SerializeField]
        private Toggle _canPlayToggle;
        /// <summary>
        /// Holds the level items spawned for the shown episode; CreateItems returns this same list
        /// instance and RemoveItems empties it.
        /// </summary>
        private List<GameObject> _allItems = new List<GameObject>();
        public delegate void LoadLevelLE(int numLevel, string nameConfig);
        public static event LoadLevelLE OnLoadLevelLE;
        /// <summary>
        /// Static, so it is shared across instances; ChangeEpisode and ShowLevels set it.
        /// </summary>
        public static CakeEpisode activeEpisode;
        /// <summary>
        /// The episode and level last picked through a level item; they stay set while another
        /// episode is shown. _currentLevel holds the 1-based levelNum (numLevel + 1).
        /// </summary>
        private CakeEpisode _currentEpisode;
        private int _currentLevel;
        private DataLevelConfig _dataLevelConfig;
        /// <summary>
        /// The model is not held here: reads and writes go to GameDataManager.Instance, so changes
        /// made there are seen at once.
        /// </summary>
        public LastEpisodeJson lastEpisodeModel { 
            get { 
                return Common.GameDataManager.Instance.lastEpisode; 
            } 
            set
            {
                Common.GameDataManager.Instance.lastEpisode = value;
            }
        }


        private void OnEnable()
        {
            LevelSettings.OnChangeLevel += ChangeLevel;
            _dropDown.onValueChanged.AddListener(ChangeEpisode);
            _canPlayToggle.onValueChanged.AddListener(ChangeCanPlayState);
        }

        private void OnDisable()
        {
            LevelSettings.OnChangeLevel -= ChangeLevel;
            _dropDown.onValueChanged.RemoveListener(ChangeEpisode);
            _canPlayToggle.onValueChanged.RemoveListener(ChangeCanPlayState);
        }

        /// <summary>
        /// The toggle is also set when an episode is selected; this comparison skips saving when
        /// the toggle is only being synced to the stored value.
        /// </summary>
        private void ChangeCanPlayState(bool enabled)
        {
            if (activeEpisode.canPlay != enabled)
            {
                activeEpisode.canPlay = _canPlayToggle.isOn;
                SaveLastEpisode();
            }
        }

        /// <summary>
        /// value is the dropdown index, which equals the list index because SetEpisodes builds the
        /// options in list order.
        /// </summary>
        private void ChangeEpisode(int value)
        {
            activeEpisode = lastEpisodeModel.cakeEpisodes[value];
            _canPlayToggle.isOn = lastEpisodeModel.cakeEpisodes[value].canPlay;
            ShowLevels(value, lastEpisodeModel.cakeEpisodes);
        }

        /// <summary>
        /// Takes a 1-based episode number, so 1 selects index 0 in both the dropdown and the shown
        /// levels.
        /// </summary>
        private void ChangeEpisodeStart(int value)
        {
            _dropDown.value = value - 1;
            ChangeEpisode(value - 1);
        }

        /// <summary>
        /// ShowLevels selects episode 0 and sets activeEpisode, which the toggle line then reads;
        /// with an empty list, activeEpisode is left as it was.
        /// </summary>
        private void Start()
        {
            SetEpisodes(lastEpisodeModel.cakeEpisodes);
            ShowLevels(0, lastEpisodeModel.cakeEpisodes);
            _canPlayToggle.isOn = activeEpisode.canPlay;
        }

        private void SetEpisodes(List<CakeEpisode> episodes)
        {
            var optionDatas = new List<string>();
            foreach (var episode in episodes)
            {
                optionDatas.Add(episode.name);
            }
            // Options are rebuilt from scratch, so their order matches cakeEpisodes.
            _dropDown.ClearOptions();
            _dropDown.AddOptions(optionDatas);
        }

        /// <summary>
        /// Despawns the previous items, then spawns one per level and labels each "Level_" plus its
        /// 1-based number. If the shown episode's name contains the name of the episode a level was
        /// last picked in, the item at index _currentLevel is activated. With an empty list nothing
        /// is spawned.
        /// </summary>
        private void ShowLevels(int numEpisode, List<CakeEpisode> episodes)
        {
            bool prevIsEqualCurrentEpisode = false;
            RemoveItems();
            if (episodes.Count > 0)
            {
                var currentEpisode = episodes[numEpisode];
                activeEpisode = currentEpisode;
                if (_currentEpisode != null)
                {
                    // Uses Contains, not equality: with _currentEpisode named "Cake_1", an episode
                    // named "Cake_10" also matches.
                    prevIsEqualCurrentEpisode = currentEpisode.name.Contains(_currentEpisode.name);
                }
                var levels = CreateItems(currentEpisode.levels.Count, _toggleGroup.transform);
                for (int i = 0; i < currentEpisode.levels.Count; i++)
                {
                    var level = levels[i].GetComponent<LevelSettings>();
                    level.SetLevel(_toggleGroup, "Level_" + (i + 1).ToString(), (i + 1).ToString(), currentEpisode.name);
                    if (prevIsEqualCurrentEpisode)
                    {
                        if (i == _currentLevel)
                        {
                            level.SetActive();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the model if none exists, appends the episode at the end, saves and rebuilds the
        /// dropdown. The levels shown afterwards are for the episode at the dropdown's current
        /// value.
        /// </summary>
        public void AddEpisodeToJson(CakeEpisode episode)
        {
            if (lastEpisodeModel == null)
            {
                lastEpisodeModel = new LastEpisodeJson();
            }
            lastEpisodeModel.cakeEpisodes.Add(episode);
            SaveLastEpisode();
            SetEpisodes(lastEpisodeModel.cakeEpisodes);
            ShowLevels(_dropDown.value, lastEpisodeModel.cakeEpisodes);
        }

        public void RemoveEpisodeFromJson()
        {
            lastEpisodeModel.cakeEpisodes.Remove(activeEpisode);
            SetEpisodes(lastEpisodeModel.cakeEpisodes);
            // Steps back one index after removal, clamped to 0: with the dropdown at 2 it shows
            // index 1, and at 1 or 0 it shows index 0.
            ShowLevels(_dropDown.value - 1 > 0 ? _dropDown.value - 1 : 0, lastEpisodeModel.cakeEpisodes);
            SaveLastEpisode();
        }

        /// <summary>
        /// The DataLevelConfig is found once and cached; an empty config field loads nothing. The
        /// -1 matches the value ChangeLevel passes with OnLoadLevelLE.
        /// </summary>
        public void LoadLevel()
        {
            if (_dataLevelConfig == null)
            {
                _dataLevelConfig = UnityEngine.Object.FindObjectOfType<DataLevelConfig>();
            }
            if (!string.IsNullOrEmpty(_levelConfigField.text))
            {
                _dataLevelConfig.LoadData(-1, _levelConfigField.text);
            }
        }

        public void SaveLevelConfig()
        {
            // Looks the level up by the levelNum that ChangeLevel stored from the picked item.
            var currentLevel = _currentEpisode.levels.Find(x => x.levelNum == _currentLevel);
            currentLevel.config = _levelConfigField.text;
            SaveLastEpisode();
        }

        /// <summary>
        /// numLevel counts from 0 while levelNum counts from 1, so item 0 maps to levelNum 1. The
        /// field is filled only when the level exists, but the event is raised either way, with a
        /// null config when it does not.
        /// </summary>
        private void ChangeLevel(int numLevel, string nameConfig)
        {
            _currentEpisode = activeEpisode;
            _currentLevel = numLevel + 1;
            var level = _currentEpisode.levels.Find(x => x.levelNum == _currentLevel);
            if (level != null)
            {
                _levelConfigField.text = level.config;
            }
            OnLoadLevelLE?.Invoke(-1, level?.config);
        }

        /// <summary>
        /// Returns _allItems itself; clearing it first means items not despawned beforehand are no
        /// longer tracked, which is why ShowLevels calls RemoveItems first.
        /// </summary>
        private List<GameObject> CreateItems(int count, Transform parent)
        {
            _allItems.Clear();
            for (int i = 0; i < count; i++)
            {
                var item = Lean.LeanPool.Spawn(_baseItem);
                // SetParent keeps the world position by default; only the scale is reset here.
                item.transform.SetParent(parent);
                item.transform.localScale = Vector3.one;
                _allItems.Add(item);
            }
            return _allItems;
        }

        private void Deserialize()
        {
            string load = EditorDataConvert.LoadData("LastEpisode");
            if (string.IsNullOrEmpty(load))
            {
                Debug.Log("Can't find last episode json");
                return;
            }
        }

        /// <summary>
        /// Serializes the whole model and saves it under "LastEpisode"; every editing method ends
        /// by calling this.
        /// </summary>
        private void SaveLastEpisode()
        {
            var data = EditorDataConvert.Serialize(lastEpisodeModel);
            EditorDataConvert.SaveData("LastEpisode", data, true);
        }

        private void RemoveItems()
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                Lean.LeanPool.Despawn(_allItems[i]);
            }
            _allItems.Clear();
        }

        public void ReplaceEpisode(CakeEpisode episode)
        {
            // Matches by num; when no episode has that num, the list is unchanged but is still
            // saved.
            var index = lastEpisodeModel.cakeEpisodes.FindIndex(x => x.num == episode.num);
            if (index >= 0)
            {
                lastEpisodeModel.cakeEpisodes[index] = episode;
            }
            SaveLastEpisode();
        }

        public void SaveGlobalVariables(long duration, long coolDown, List<RewardLastEpisode> rewards)
        {
            lastEpisodeModel.lastEpisodeDuration = duration;
            lastEpisodeModel.lastEpisodeCoolDownTime = coolDown;
            // Sorts the passed list in place by level, so the caller's list is reordered too, and
            // stores that same list in the model.
            rewards.Sort((x, y) => { return x.level.CompareTo(y.level); });
            lastEpisodeModel.rewards = rewards;
            SaveLastEpisode();
        }
    }
}

/*
 * Fills a dropdown with the stored episodes and, for the selected episode, builds one toggle row
 * per level inside a ToggleGroup. Choosing an episode sets the static activeEpisode that
 * ConfigController reads. A level choice reported by LevelSettings is remembered, so that when the
 * same episode's levels are rebuilt that level is turned on again. It can also gather every level
 * config's change note into a text file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class EpisodeControll : BaseEpisodeController
    {
        [SerializeField]
        private Dropdown _dropDown;
        [SerializeField]
        private ToggleGroup _toggleGroup;

        /// <summary>
        /// Shared across the editor and set whenever an episode's levels are shown.
        /// </summary>
        public static JsonEpisode activeEpisode;

        private JsonEpisode _currentEpisode;
        private int _currentLevel;

        private void OnEnable()
        {
            _dropDown.onValueChanged.AddListener(ChangeEpisode);
            SettingsEditorMB.OnChooseEpisodeStart += ChangeEpisodeStart;
            LevelSettings.OnChangeLevel += ChangeLevel;
        }

        private void OnDisable()
        {
            _dropDown.onValueChanged.RemoveListener(ChangeEpisode);
            SettingsEditorMB.OnChooseEpisodeStart -= ChangeEpisodeStart;
            LevelSettings.OnChangeLevel -= ChangeLevel;
        }

        /// <summary>
        /// The file is deleted first so each run starts with only the current notes.
        /// </summary>
        public void CollectLevelChangeData()
        {
            if(System.IO.File.Exists("ChangeData.txt"))
            {
                System.IO.File.Delete("ChangeData.txt");
            }

            foreach(var episode in episodes)
            {
                for(int i = 0; i < episode.countLevel; i++)
                {
                    // Turns a zero-based level index into a game-wide number, counting earlier
                    // episodes as having this episode's level count: with countLevel 20 in episode
                    // 3, index 0 gives 41.
                    int levelNumberInGame = i + 1 + episode.countLevel * (episode.num - 1);
                    // Configs are stored under zero-based keys, such as "Episode_3_0" for the
                    // first level.
                    string data = EditorDataConvert.LoadData("Episode_" + episode.num + "_" + i);
                    if(string.IsNullOrEmpty(data) == false)
                    {
                        LevelConfig levelConfig = EditorDataConvert.Deserialize<LevelConfig>(data);
                        if(levelConfig.FileChangeData != null)
                        {
                            Debug.Log("Episode_"+ episode.num + "_" + i + " " + levelConfig.FileChangeData);
                            string textToWrite = "Level: " + levelNumberInGame + " " + levelConfig.FileChangeData;
                            System.IO.File.AppendAllText("ChangeData.txt", textToWrite);
                        }
                    }
                }
            }
        }

        private void ChangeEpisode(int value)
        {
            activeEpisode = episodes[value];
            ShowLevels(value, episodes);
        }

        /// <summary>
        /// value is one-based, so episode 1 selects dropdown index 0.
        /// </summary>
        private void ChangeEpisodeStart(int value)
        {
            _dropDown.value = value - 1;
            ChangeEpisode(value - 1);
        }

        /// <summary>
        /// With episodes loaded, the dropdown is filled and the first episode's levels are shown.
        /// </summary>
        private void Start()
        {
            Deserialize();
            if(episodes != null)
            {
                SetEpisods(episodes);
                ShowLevels(0, episodes);
            }
        }

        private void SetEpisods(List<JsonEpisode> episodes)
        {
            List<string> names = new List<string>();
            foreach(var item in episodes)
            {
                names.Add(item.name);
            }
            _dropDown.ClearOptions();
            _dropDown.AddOptions(names);
        }

        private void ShowLevels(int numEpisode, List<JsonEpisode> episodes)
        {
            //is needed to renew past activeted episodes and their levels
            bool needRenewEpisode = false;

            RemoveItems();
            JsonEpisode episode = episodes[numEpisode];
            activeEpisode = episode;
            if(_currentEpisode != null)
            {
                // Matching by name containment means "Episode_1" also matches a remembered
                // "Episode_10".
                needRenewEpisode = episode.name.Contains(_currentEpisode.name);
            }
            List<GameObject> itemsEpisode = CreateItems(episode.countLevel, _toggleGroup.transform);
            for(int i = 0; i < episode.countLevel; i++)
            {
                int levelNumberInGame = i + 1 + episode.countLevel * (episode.num - 1);
                LevelSettings levelSettings = itemsEpisode[i].GetComponent<LevelSettings>();
                // Level rows are labelled one-based ("Level_1"), and LevelSettings turns that
                // label back into a zero-based index.
                levelSettings.SetLevel(_toggleGroup, "Level_" + (i + 1), levelNumberInGame.ToString(), episode.name);
                if(needRenewEpisode == true && i == _currentLevel)//if episode same is activeted now, we will try set level indicate number
                {
                    // Turning the toggle on raises LevelSettings.OnChangeLevel again, which runs
                    // ChangeLevel here and reloads ConfigController.
                    levelSettings.SetActive();
                }
            }
        }

        public void AddEpisodeToJson(JsonEpisode episode)
        {
            Serialize(episode);
            SetEpisods(episodes);
            // Refreshes the rows for whichever episode the dropdown still has selected.
            ShowLevels(_dropDown.value, episodes);
        }

        public void ReplaceSameEpisode(JsonEpisode episode)
        {
            ReplaceEpisode(episode);
        }

        /// <summary>
        /// Remembers the choice so ShowLevels can turn the same level back on.
        /// </summary>
        private void ChangeLevel(int numLevel, string nameConfig)
        {
            _currentEpisode = activeEpisode;
            _currentLevel = numLevel;
        }
    }
}

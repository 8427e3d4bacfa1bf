/*
 * Shows the name of the config being edited, "Episode_<episode num>_<level>", and lets the user
 * add a config for the chosen level. It follows level choices from LevelSettings and config loads
 * from SettingsEditorMB, and reads the episode from the static EpisodeControll.activeEpisode.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class ConfigController : BaseEpisodeController
    {
        [SerializeField]
        private Text _textName;

        /// <summary>
        /// Stays -1 until a level is chosen, which keeps AddConfig from running before then.
        /// </summary>
        private int _activeNumLevel = -1;

        private void OnEnable()
        {
            LevelSettings.OnChangeLevel += ChangeLevel;
            SettingsEditorMB.OnLoadConfigStart += ChangeTextConfig;
        }

        private void OnDisable()
        {
            LevelSettings.OnChangeLevel -= ChangeLevel;
            SettingsEditorMB.OnLoadConfigStart -= ChangeTextConfig;
        }

        /// <summary>
        /// Level numbers arrive zero-based, so choosing "Level_3" in episode 4 shows "Episode_4_2".
        /// </summary>
        private void ChangeLevel(int numLevel, string nameConfig)
        {
            LoadConfigs(numLevel);
            ChangeTextConfig(numLevel, nameConfig);
        }

        private void LoadConfigs(int numLevel)
        {
            RemoveItems();
            Deserialize();
            SetName(EpisodeControll.activeEpisode.num.ToString(), numLevel.ToString());
            _activeNumLevel = numLevel;
        }

        private void ChangeTextConfig(int numLevel, string nameConfig)
        {
            SetName(EpisodeControll.activeEpisode.num.ToString(), numLevel.ToString());
        }

        private void SetName(string nameEpisode, string numLevel)
        {
            _textName.text = "Episode_" + nameEpisode + "_" + numLevel;
        }

        public void AddConfig()
        {
            if(EpisodeControll.activeEpisode == null || _activeNumLevel < 0)
            {
                Debug.Log("Please, choose episode and level");
                return;
            }
            // The episode returned by AddConfig becomes the active one, and the panel then reloads
            // for the same level.
            EpisodeControll.activeEpisode = AddConfig(EpisodeControll.activeEpisode.name, _activeNumLevel);
            LoadConfigs(_activeNumLevel);
        }
    }
}

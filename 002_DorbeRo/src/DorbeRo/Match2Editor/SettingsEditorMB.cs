using System.Collections;
using UnityEngine;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Remembers the episode and level last opened in the editor and opens them again when the
    /// editor starts: the episode first, then the level.
    /// </summary>
    public class SettingsEditorMB : MonoBehaviour
    {
        public delegate void ChooseEpisodeStart(int numEpisode);
        public static event ChooseEpisodeStart OnChooseEpisodeStart;

        public delegate void LoadConfigStart(int numLevel, string nameConfig);
        public static event LoadConfigStart OnLoadConfigStart;

        private const string LAST_EPISODE_KEY = "EditorLastEpisode";
        private const string LAST_LEVEL_KEY = "EditorLastLevel";

        private void OnEnable()
        {
            DataLevelConfig.OnLevelLoaded += Remember;
        }

        private void OnDisable()
        {
            DataLevelConfig.OnLevelLoaded -= Remember;
        }

        /// <summary>
        /// Waits a frame so the episode list has read its episodes in its own Start.
        /// </summary>
        private IEnumerator Start()
        {
            yield return null;

            if (!PlayerPrefs.HasKey(LAST_EPISODE_KEY))
            {
                yield break;
            }

            int episode = PlayerPrefs.GetInt(LAST_EPISODE_KEY);
            int level = PlayerPrefs.GetInt(LAST_LEVEL_KEY);

            OnChooseEpisodeStart?.Invoke(episode);
            OnLoadConfigStart?.Invoke(level, "Episode_" + episode + "_" + level);
        }

        private void Remember(int numEpisode, int numLevel)
        {
            PlayerPrefs.SetInt(LAST_EPISODE_KEY, numEpisode);
            PlayerPrefs.SetInt(LAST_LEVEL_KEY, numLevel);
        }
    }
}

/*
 * Holds the episode list shared by the editor's episode and config panels, and reads and writes it
 * through GameDataManager and EditorDataConvert. Every change to the list ends in SaveEpisodes,
 * which writes the whole list under "Fallback/Episode". Level difficulty is keyed by
 * EditorController.currentConfigName, which is split on '_' into an episode number and a level
 * number. It also creates and destroys the UI row objects that subclasses fill in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public abstract class BaseEpisodeController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _baseItem;

        protected List<JsonEpisode> episodes { get; private set; }
        private List<bool> _complexities;
        private List<GameObject> _allItems = new List<GameObject>();

        /// <summary>
        /// Returns the shared _allItems list itself, not a copy, so a later RemoveItems or
        /// CreateItems empties the list the caller holds. Callers run RemoveItems first so old rows
        /// are destroyed before the list is cleared here.
        /// </summary>
        protected List<GameObject> CreateItems(int count, Transform parent)
        {
            _allItems.Clear();
            for(int i = 0; i < count; i++)
            {
                GameObject item = Instantiate(_baseItem);
                item.transform.SetParent(parent);
                item.transform.localScale = Vector3.one;
                _allItems.Add(item);
            }
            return _allItems;
        }

        protected void Deserialize()
        {
            // The stored episode data is reset to null before it is read back, and episodes takes
            // whatever that read returns.
            GameDataManager.Instance.episodesJson = null;
            episodes = GameDataManager.Instance.episodesJson;
        }

        /// <summary>
        /// Clears the list held in memory, reloads it from storage, appends the new episode and
        /// saves the result.
        /// </summary>
        protected void Serialize(JsonEpisode episode)
        {
            episodes = episodes ?? new List<JsonEpisode>();
            episodes.Clear();
            Deserialize();
            episodes.Add(episode);
            SaveEpisodes();
        }

        protected JsonEpisode AddConfig(string nameEpisode, int numLevel)
        {
            // Matches the first episode whose name contains nameEpisode, so a short name can match
            // a longer one, such as "Episode_1" inside "Episode_10".
            int index = episodes.FindIndex(x => x.name.Contains(nameEpisode));

            SaveEpisodes();

            return episodes[index];
        }

        private void SaveEpisodes()
        {
            string str = EditorDataConvert.Serialize(episodes);
            EditorDataConvert.SaveData("Fallback/Episode", str, true);
        }

        /// <summary>
        /// isComplexities is read as [hard, superHard]: the first value switches membership in
        /// hardLevels and the last in superHardLevels. For "Episode_3_5", level 5 of episode 3 is
        /// added when its flag is true and is missing, and removed when its flag is false and
        /// present, so each list holds a level at most once.
        /// </summary>
        public void SetLevelComplexity(List<bool> isComplexities)
        {
            string[] words = EditorController.currentConfigName.Split('_');
            int episodeNum = int.Parse(words[1]);
            int levelNum = int.Parse(words[2]);
            JsonEpisode currentEpisode = episodes.Find(e => e.num == episodeNum);

            if(currentEpisode.hardLevels == null)
            {
                currentEpisode.hardLevels = new List<int>();
            }
            var hardIndex = currentEpisode.hardLevels.FindIndex((x) => x == levelNum);
            if(isComplexities.First() == true)
            {
                if(hardIndex < 0)
                {
                    currentEpisode.hardLevels.Add(levelNum);
                }
            }
            //if it is not hard
            else if(hardIndex >= 0)
            {
                currentEpisode.hardLevels.Remove(levelNum);
            }

            if(currentEpisode.superHardLevels == null)
            {
                currentEpisode.superHardLevels = new List<int>();
            }
            var superHardIndex = currentEpisode.superHardLevels.FindIndex((x) => x == levelNum);
            if(isComplexities.Last() == true)
            {
                if(superHardIndex < 0)
                {
                    currentEpisode.superHardLevels.Add(levelNum);
                }
            }
            //if it is not superHard
            else if(superHardIndex >= 0)
            {
                currentEpisode.superHardLevels.Remove(levelNum);
            }

            ReplaceEpisode(currentEpisode);
        }

        /// <summary>
        /// Returns a new two-item list [isHard, isSuperHard] for the current config, and a
        /// difficulty list that is null counts as false.
        /// </summary>
        public List<bool> GetLevelComplexity()
        {
            string[] words = EditorController.currentConfigName.Split('_');
            int episodeNum = int.Parse(words[1]);
            int levelNum = int.Parse(words[2]);
            _complexities = new List<bool>();
            JsonEpisode currentEpisode = episodes.Find(e => e.num == episodeNum);

            GetComplexityState(currentEpisode.hardLevels, levelNum);
            GetComplexityState(currentEpisode.superHardLevels, levelNum);

            return _complexities;
        }

        private void GetComplexityState(List<int> complexitiesLevels, int levelNum)
        {
            if(complexitiesLevels == null)
            {
                _complexities.Add(false);
                return;
            }
            var difficulty = complexitiesLevels.Contains(levelNum);
            _complexities.Add(difficulty);
        }

        protected void RemoveItems()
        {
            foreach(var item in _allItems)
            {
                Destroy(item);
            }
            _allItems.Clear();
        }

        /// <summary>
        /// Looks up the episode by num, not by name, and saves the list even when no match is
        /// found.
        /// </summary>
        protected void ReplaceEpisode(JsonEpisode episode)
        {
            int index = episodes.FindIndex(x => x.num == episode.num);
            if(index >= 0)
            {
                episodes[index] = episode;
            }
            SaveEpisodes();
        }
    }
}

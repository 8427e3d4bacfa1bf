/*
 * Builds a new last-episode record from two input fields, hands it to the panel controller to
 * store and save, and then clears the fields.
 */
namespace DorbeRo.Match2Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using static Common.LastEpisodeJson;

    public class CreateLastEpisodePopUp : MonoBehaviour
    {
        [SerializeField]
        private InputField _nameEpisode;
        [SerializeField]
        private InputField _countLevels;
        private LastEpisodePanelController _control;
        /// <summary>
        /// Finds the controller in the scene on first use and caches it; the lookup repeats on each
        /// access while none is found.
        /// </summary>
        public LastEpisodePanelController controll
        {
            get
            {
                if (_control == null)
                {
                    _control = FindObjectOfType<LastEpisodePanelController>();
                }
                return _control;
            }
        }


        public void CreateEpisode()
        {
            var episode = new CakeEpisode();
            episode.name = _nameEpisode.text;
            // The episode number is the part after the first underscore, so "Cake_3" gives num 3;
            // a name with no underscore or a non-number there throws before anything is added.
            var words = _nameEpisode.text.Split('_');
            episode.num = int.Parse(words[1]);
            episode.levels = new List<LastEpisodeLevel>();
            episode.canPlay = true;

            // Levels are numbered from 1: a count of 3 gives levelNum 1, 2 and 3, with no other
            // level fields set here.
            var level = int.Parse(_countLevels.text);
            for (int i = 0; i < level; i++)
            {
                var newLevel = new LastEpisodeLevel();
                newLevel.levelNum = i + 1;
                episode.levels.Add(newLevel);
            }
            
            controll.AddEpisodeToJson(episode);
            // The fields are cleared only after the controller call returns, so a failed add
            // leaves the typed values in place.
            _nameEpisode.text = string.Empty;
            _countLevels.text = string.Empty;
        }
    }
}

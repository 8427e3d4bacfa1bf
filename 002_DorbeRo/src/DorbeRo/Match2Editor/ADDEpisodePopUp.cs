/*
 * Collects a new episode's name and level count from two input fields and sends the record to the
 * scene's EpisodeControll, which saves it and refreshes the episode list.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class ADDEpisodePopUp : MonoBehaviour
    {
        [SerializeField]
        private InputField _nameEpisode;
        [SerializeField]
        private InputField _countLevels;

        private EpisodeControll _control;
        /// <summary>
        /// Looks up the scene's EpisodeControll on first use and reuses the cached instance on
        /// later calls.
        /// </summary>
        public EpisodeControll controll
        {
            get
            {
                if(_control == null)
                {
                    _control = FindObjectOfType<EpisodeControll>();
                }
                return _control;
            }
        }

        public void CreateEpisode()
        {
            JsonEpisode jsonEpisode = new JsonEpisode();
            jsonEpisode.name = _nameEpisode.text;
            // The episode number is the text after the first underscore, so "Episode_4" gives 4.
            string[] words = _nameEpisode.text.Split('_');
            jsonEpisode.num = int.Parse(words[1]);
            // A blank or non-numeric level count leaves countLevel at 0 rather than failing.
            int.TryParse(_countLevels.text, out jsonEpisode.countLevel);
            controll.AddEpisodeToJson(jsonEpisode);
            _nameEpisode.text = string.Empty;
            _countLevels.text = string.Empty;
        }
    }
}

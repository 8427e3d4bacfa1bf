namespace DorbeRo.Match2Editor
{
    using UnityEngine;
    using Base.UI;
    using global::Match2.Managers;
    using DorbeRo.Managers;

    public class PlayChooseLevel : MonoBehaviour
    {

        /// <summary>
        /// Starts the game on the level being edited, named as prefix_episode_level.
        /// </summary>
        public void PlayCurrentLevel()
        {
            if (!string.IsNullOrEmpty(EditorController.currentConfigName))
            {
                var parts = EditorController.currentConfigName.Split('_');
                int episodeNum = int.Parse(parts[1]);
                int levelNum = int.Parse(parts[2]);
                // The level's number in the game, as DataLevelConfig saves it: episode 2, level 3 (from 0)
                // of ten-level episodes is level 13. It starts at once, as the level start window's play does.
                var context = FindObjectOfType<BaseStartBehaviour>().Context;
                context.Get<IMatch2Bridge>().Match2SelectedIndex = levelNum + EpisodeControll.activeEpisode.countLevel * (episodeNum - 1);
                context.Get<Match2Manager>().Start();
            }
        }
    }
}

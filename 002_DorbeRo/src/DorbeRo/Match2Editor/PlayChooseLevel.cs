namespace DorbeRo.Match2Editor
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using DorbeRo.Map;

    public class PlayChooseLevel : MonoBehaviour
    {

        /// <summary>
        /// Starts the game scene on the level being edited, named as prefix_episode_level.
        /// </summary>
        public void PlayCurrentLevel()
        {
            if (!string.IsNullOrEmpty(EditorController.currentConfigName))
            {
                var num = EditorController.currentConfigName.Split('_');
                int episodeNum = int.Parse(num[1]);
                int levelNum = int.Parse(num[2]);
                // Turns episode and level into one running level number placed under episode 1,
                // e.g. episode 2, level 3 becomes the sum for episode 2 plus 3.
                MatchManager.mathc2StartConfig = "Episode_1_" + (MapLevelsCalculationUtils.GetLevelsEpisodesSum(episodeNum) + levelNum);
                // Marked visited so starting the game goes to the level, not the map.
                PlayerProgressManager.Instance.progress.wasMapVisited = true;
                SceneManager.LoadScene("Game");
            }
        }
    }
}

using System.Collections.Generic;

namespace DorbeRo.Match2Editor.Common
{
    /// <summary>
    /// The timed episodes the editor keeps under "LastEpisode": their levels' configs, how long an
    /// episode lasts and its cool down (seconds), and the rewards by level.
    /// </summary>
    public class LastEpisodeJson
    {
        public long lastEpisodeDuration;
        public long lastEpisodeCoolDownTime;
        public List<CakeEpisode> cakeEpisodes = new List<CakeEpisode>();
        public List<RewardLastEpisode> rewards = new List<RewardLastEpisode>();

        public class CakeEpisode
        {
            public string name;
            public int num;
            public bool canPlay;
            public List<LastEpisodeLevel> levels = new List<LastEpisodeLevel>();
        }

        public class LastEpisodeLevel
        {
            public int levelNum;
            /// <summary> The name of the level config this level plays, e.g. "Episode_3_5". </summary>
            public string config;
        }

        public class RewardLastEpisode
        {
            public int level;
        }
    }
}

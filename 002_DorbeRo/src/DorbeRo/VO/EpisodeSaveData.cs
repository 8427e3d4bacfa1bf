using System.Collections.Generic;

namespace DorbeRo.VO
{
    /// <summary>
    /// The older local save of one episode: how many levels it has and the ones passed.
    /// </summary>
    public class EpisodeSaveData
    {
        public int levelCount;
        public List<LevelItem> levelItemList = new List<LevelItem>();

        public bool IsEpisodePassed
        {
            get { return levelItemList.Count >= levelCount; }
        }

        /// <summary>
        /// The index of the last passed level, -1 with none.
        /// </summary>
        public int LastPassedLevelIndex
        {
            get { return levelItemList.Count - 1; }
        }

        public LevelItem GetLevelItem(int level)
        {
            return levelItemList.Find(l => l.level == level);
        }
    }

    /// <summary>
    /// Legacy saved info point that the player discovered.
    /// </summary>
    public class InfoPointProgress
    {
        public string guid;
        public long discoveredTimeInMillis;
    }
}

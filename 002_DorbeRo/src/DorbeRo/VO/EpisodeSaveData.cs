using System.Collections.Generic;

namespace DorbeRo.VO
{
    /// <summary>
    /// Legacy saved progress of one episode: its level count and the levels passed in it.
    /// </summary>
    public class EpisodeSaveData
    {
        public int levelCount;
        public List<LevelItem> levelItemList = new List<LevelItem>();

        public bool IsEpisodePassed
        {
            get { return levelItemList.Count >= levelCount; }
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

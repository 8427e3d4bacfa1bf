/*
 * Sequence window data for the treasure chest window, carrying the level to show.
 */
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class TreasureChestWindowData : SequenceWindowData
    {
        public readonly int LevelToShow;

        public TreasureChestWindowData(int levelToShow)
        {
            LevelToShow = levelToShow;
        }

        public TreasureChestWindowData() { }

        /// <summary>
        /// Copy constructor: it copies the level and the sequence. A null source leaves LevelToShow
        /// at 0 and Sequence unset.
        /// </summary>
        public TreasureChestWindowData(TreasureChestWindowData data)
        {
            if(data == null)
                return;

            LevelToShow = data.LevelToShow;
            Sequence    = data.Sequence;
        }
    }
}

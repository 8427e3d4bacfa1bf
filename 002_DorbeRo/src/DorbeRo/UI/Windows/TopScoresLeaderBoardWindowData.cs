/*
 * Window data that lets the leaderboard window take part in a window sequence.
 */
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class TopScoresLeaderBoardWindowData : SequenceWindowData
    {
        public TopScoresLeaderBoardWindowData()
        {
        }
    }
}

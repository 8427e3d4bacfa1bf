/*
 * Holds the leaderboard window's data: the local player's position and the list of player rows.
 */
using System.Collections.Generic;

namespace DorbeRo.UI.Windows
{
    /// @ingroup UiWindowsTopScoresLeaderBoardWindow
    public sealed class TopScoresLeaderBoardEntity
    {
        public int PlayerPosition { get; set; }
        public List<TopScoresLeaderBoardPlayerEntity> Players { get; set; }
    }
}

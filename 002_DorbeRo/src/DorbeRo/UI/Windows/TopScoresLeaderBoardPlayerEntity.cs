/*
 * Holds one leaderboard row's data, which the row view copies into its text and image widgets.
 */
using Base.Entities;

using UnityEngine;

namespace DorbeRo.UI.Windows
{
    /// @ingroup UiWindowsTopScoresLeaderBoardWindow
    public sealed class TopScoresLeaderBoardPlayerEntity
    {
        public bool IsSelected { get; set; }
        public int Position { get; set; }
        public AsyncSprite IconAsyncSprite { get; set; }
        /// <summary>
        /// Controls whether the row's position badge object is shown; the badge sprite is set
        /// separately.
        /// </summary>
        public bool IsPositionBadgeEnabled { get; set; }
        public AsyncSprite PositionBadgeAsyncSprite { get; set; }
        public string Name { get; set; }
        public AsyncSprite LeagueAsyncSprite { get; set; }
        public AsyncSprite RewardAsyncSprite { get; set; }
        public int TicketsCount { get; set; }
    }
}

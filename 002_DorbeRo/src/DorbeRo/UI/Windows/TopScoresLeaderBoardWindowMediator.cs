/*
 * Drives the leaderboard window. On show it fills the view with rows, spawns the character and
 * starts a one-second countdown. On hide it clears the rows, despawns the character and removes
 * its handlers. The rows come from the Entity property. It builds 50 players in code and looks up
 * each player's badge, reward and league sprites by name. A rules click completes the current
 * sequence, and a close-icon click aborts it.
 */
using System.Collections.Generic;
using System.Linq;

using Base.Managers;

using Traveling.UI.Windows;

using Injection;

using Managers;

using UnityEngine;

using DorbeRo.Managers;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Should contain logic and logic only
    /// Use view as a data access point.
    /// </summary>
    /// @ingroup UiWindowsTopScoresLeaderBoardWindow
    public class TopScoresLeaderBoardWindowMediator : BaseWindowMediator<TopScoresLeaderBoardWindowView, TopScoresLeaderBoardWindowData>
    {
        /// <summary>
        /// Services filled in by the injection framework before the window is shown.
        /// </summary>
        [Inject] private ITopScoresManager _topScoresManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private ISpriteManager    _spriteManager;
        [Inject] private ITimer            _timer;
        
        /// <summary>
        /// Sprite names for the podium badges; only positions 1 to 3 get one.
        /// </summary>
        private static readonly Dictionary<int, string> _positionBadgeBindings = new Dictionary<int, string>
        {
            { 1, "TOP_FIRST" },
            { 2, "TOP_SECOND" },
            { 3, "TOP_THIRD" }
        };

        /// <summary>
        /// Sprite names for reward boxes. Positions above 4 reuse the box for the largest key.
        /// </summary>
        private static readonly Dictionary<int, string> _rewardBindings = new Dictionary<int, string>
        {
            { 1, "ICON_BOX_01" },
            { 2, "ICON_BOX_02" },
            { 3, "ICON_BOX_03" },
            { 4, "ICON_BOX_04" }
        };

        /// <summary>
        /// Has no entries, so GetLeagueAsyncSprite returns null for every league id.
        /// </summary>
        private static readonly Dictionary<int, string> _leagueBindings = new Dictionary<int, string>
        {
            
        };
        
        public override void ShowStart()
        {
            base.ShowStart();

            // Data can be absent here, so the click handlers below check it before reading
            // Data.Sequence.
            if(Data != null)
                Data.SetWindow(WindowId.TOPSCORES_LEADERBOARD);

            // Entity builds a new list on every read, so each show fills the view from scratch.
            Target.SetData(Entity);

            _characterManager.Spawn(new Vector3(50.0f, 145.0f, 0.0f), Target.CharacterContainer);
            // Runs the timer once now so the text is filled before the first one-second tick
            // arrives.
            OnTimerUpdateCallback();
            Target.OnRulesClickedEvent      += OnRulesClickedCallback;
            _timer.ONE_SECOND_TICK          += OnTimerUpdateCallback;
        }

        /// <summary>
        /// Undoes ShowStart. Clear returns the rows to the pool so the next show does not add to
        /// stale views, and unsubscribing stops ticks from reaching a hidden window.
        /// </summary>
        public override void HideEnd()
        {
            base.HideEnd();

            Target.Clear();

            _characterManager.Despawn();
            Target.OnRulesClickedEvent      -= OnRulesClickedCallback;
            _timer.ONE_SECOND_TICK          -= OnTimerUpdateCallback;
        }

        /// <summary>
        /// Completes the sequence, if the window belongs to one, before closing, so the sequence
        /// learns the result before the window goes away.
        /// </summary>
        private void OnRulesClickedCallback()
        {
            if(Data != null && Data.Sequence != null)
                Data.RaiseOnSequenceCompleted();

            Close(false);
        }

        /// <summary>
        /// Aborts the sequence, if any, rather than completing it, then falls back to the base
        /// close.
        /// </summary>
        public override void CloseByIconClick()
        {
            if(Data != null && Data.Sequence != null)
                Data.RaiseOnSequenceAborted();

            base.CloseByIconClick();
        }

        /// <summary>
        /// The remaining time is the manager's expiry timestamp minus the current UTC time as a
        /// timestamp. For example, an expiry of 1000 at a current time of 940 gives 60, which
        /// FormatTimer turns into text.
        /// </summary>
        private void OnTimerUpdateCallback()
        {
            var endTime = _topScoresManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow());
            Target.TimerText = TimeHelper.FormatTimer(endTime);
        }

        /// <summary>
        /// Builds 50 rows with the player fixed at position 2, so only the row where i + 1 == 2 is
        /// selected. Trace: i = 0 gives position 1, badge TOP_FIRST, reward ICON_BOX_01 and 50
        /// tickets. i = 49 gives position 50, no badge, ICON_BOX_04 (the largest key) and 1 ticket.
        /// </summary>
        private TopScoresLeaderBoardEntity Entity
        {
            get
            {
                var entity = new TopScoresLeaderBoardEntity();
                var playerPosition = 2;
                entity.PlayerPosition = playerPosition;
                entity.Players = new List<TopScoresLeaderBoardPlayerEntity>();
                for(var i = 0; i < 50; i++)
                    entity.Players.Add(new TopScoresLeaderBoardPlayerEntity
                    {
                        IsSelected                  = ((i + 1) == playerPosition),
                        Position                    = i + 1,
                        IsPositionBadgeEnabled      = i < 3,
                        PositionBadgeAsyncSprite    = GetPlayerBadgeAsyncSprite(i+1),
                        Name                        = string.Format("Player_{0}", i+1),
                        LeagueAsyncSprite           = GetLeagueAsyncSprite(0),
                        RewardAsyncSprite           = GetRewardAsyncSprite(i+1),
                        TicketsCount                = 50 - (i)
                    });

                return entity;
            }
        }

        /// <summary>
        /// Returns null for positions without a badge binding; that row also has its badge object
        /// disabled.
        /// </summary>
        private AsyncSprite GetPlayerBadgeAsyncSprite(int position)
        {
            return _positionBadgeBindings.ContainsKey(position) ? _spriteManager.GetSprite(_positionBadgeBindings[position], null) : null;
        }

        /// <summary>
        /// For positions without an entry, Max(r =&gt; r.Key) picks key 4, so position 7 gets
        /// ICON_BOX_04.
        /// </summary>
        private AsyncSprite GetRewardAsyncSprite(int position)
        {
            return _rewardBindings.ContainsKey(position)
            ? _spriteManager.GetSprite(_rewardBindings[position], null)
            : _spriteManager.GetSprite(_rewardBindings[_rewardBindings.Max(r => r.Key)], null);
        }

        private AsyncSprite GetLeagueAsyncSprite(int leagueId)
        {
            return _leagueBindings.ContainsKey(leagueId) ? _spriteManager.GetSprite(_leagueBindings[leagueId], null) : null;
        }
    }
}

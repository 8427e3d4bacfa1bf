/*
 * Leaderboard window view. It shows the player's position and a timer, and lists rows by taking
 * row views from a component pool. It forwards rules-button clicks through OnRulesClickedEvent.
 * SetData adds rows and Clear returns them, so the mediator must call Clear between shows.
 */
using System;
using System.Collections.Generic;

using Base.Managers;
using Base.UI;
using Base.UI.Pool;

using Traveling.UI.Windows.ABR;

using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    /// @ingroup UiWindowsTopScoresLeaderBoardWindow
    public class TopScoresLeaderBoardWindowView : BaseWindowView
    {
        [SerializeField] private TextOverride                   _positionText;
        [SerializeField] private TextOverride                   _timerText;
        [SerializeField] private Transform                      _characterContainer;
        [SerializeField] private ComponentPoolFactory           _componentPoolFactory;
        [SerializeField] private ButtonBehaviour                _rulesButton;

        /// <summary>
        /// Starts with an empty handler, so Invoke needs no null check when nobody has subscribed.
        /// </summary>
        public event Action OnRulesClickedEvent = () => { };
        
        /// <summary>
        /// Tracks the row views taken from the pool so Clear can reach each one before the pool is
        /// released.
        /// </summary>
        private readonly List<TopScoresLeaderBoardPlayerView> _viewsList = new List<TopScoresLeaderBoardPlayerView>() { };

        public Transform CharacterContainer             { get { return _characterContainer;     } }
        public string    PositionText                   { set { if(_positionText != null) _positionText.text = value; } }
        public string    TimerText                      { set { if(_timerText != null)    _timerText.text    = value; } }
        
        /// <summary>
        /// The listener is added on enable and removed on disable, so a view that is enabled again
        /// never holds a duplicate listener.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            UIUtils.AddClickListener(_rulesButton, OnRulesClickedCallback);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            UIUtils.RemoveClickListener(_rulesButton, OnRulesClickedCallback);
        }

        private void OnRulesClickedCallback() =>
            OnRulesClickedEvent.Invoke();

        /// <summary>
        /// Appends rows without clearing first. A pool that returns null skips that player, so the
        /// list can end up with fewer rows than data.Players has.
        /// </summary>
        public void SetData(TopScoresLeaderBoardEntity data)
        {
            PositionText = data.PlayerPosition.ToString();

            for(var i = 0; i < data.Players.Count; i++)
            {
                var entity = data.Players[i];
                var view = _componentPoolFactory.Get<TopScoresLeaderBoardPlayerView>();

                if(view == null)
                    continue;
                
                view.SetData(entity);
                _viewsList.Add(view);
            }
        }

        /// <summary>
        /// Calls Clear on each row first, then empties the list, then releases every pool instance.
        /// This order means rows are cleared while they are still tracked.
        /// </summary>
        public void Clear()
        {
            for(var i = 0; i < _viewsList.Count; i++)
            {
                var view = _viewsList[i];
                view.Clear();
            }
            _viewsList.Clear();
            _componentPoolFactory.ReleaseAllInstances();
        }
    }
}

/*
 * Drives the welcome window. On show it sets a fixed welcome text, spawns the character, runs the
 * countdown once and then on every one-second tick, and subscribes to the continue button. HideEnd
 * undoes each of these. Continue completes the sequence and closing by the icon aborts it.
 */
using Base.Economy;
using Base.Managers;

using Injection;

using Managers;

using UnityEngine;

using DorbeRo.Economy;
using DorbeRo.Extensions;
using DorbeRo.Managers;
using DorbeRo.Utils;
using DorbeRo.Utils.Ads;
using DorbeRo.Utils.Shop;
using DorbeRo.Utils.Time;

using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public sealed class TopScoresWelcomeWindowMediator : BaseWindowMediator<TopScoresWelcomeWindowView, TopScoresWelcomeWindowData>
    {
        [Inject] private ITopScoresManager      _topScoresManager;
        [Inject] private ICharacterManager      _characterManager;
        [Inject] private ITimer                 _timer;
        
        public override void ShowStart()
        {
            base.ShowStart();

            if(Data != null)
                Data.SetWindow(WindowId.TOPSCORES_WELCOME);

            Target.WelcomeText = "Welcome Text";

            // The character is placed below its container's origin, unlike the leaderboard
            // window's offset.
            _characterManager.Spawn(new Vector3(0, -380.0f, 0), Target.CharacterContainer);
            OnTimerUpdateCallback();
            Target.OnContinueClickedEvent += OnContinueClickedCallback;
            _timer.ONE_SECOND_TICK += OnTimerUpdateCallback;
        }

        public override void HideEnd()
        {
            base.HideEnd();

            _characterManager.Despawn();
            Target.OnContinueClickedEvent -= OnContinueClickedCallback;
            _timer.ONE_SECOND_TICK -= OnTimerUpdateCallback;
        }

        /// <summary>
        /// Completes the sequence, if any, before closing so it learns the result first.
        /// </summary>
        private void OnContinueClickedCallback()
        {
            if(Data != null && Data.Sequence != null)
                Data.RaiseOnSequenceCompleted();

            Close(false);
        }

        public override void CloseByIconClick()
        {
            if(Data != null && Data.Sequence != null)
                Data.RaiseOnSequenceAborted();

            base.CloseByIconClick();
        }

        /// <summary>
        /// Uses the same countdown math as the leaderboard: expiry timestamp minus the current UTC
        /// timestamp, formatted as text.
        /// </summary>
        private void OnTimerUpdateCallback()
        {
            var endTime = _topScoresManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow());
            Target.TimerText = TimeHelper.FormatTimer(endTime);
        }
    }
}

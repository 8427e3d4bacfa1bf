/*
 * Mediator for a single hill climb map point, which sets its label, visual state and click
 * behavior from the manager's level. MarkPoint puts the point into one of three states, and each
 * state adds exactly one click handler. A completed point shows a "done" hint, a closed point asks
 * the player to pass the earlier levels, and the current point opens the level start window. The
 * state is worked out once in Mediate. UnMediate removes all three possible handlers before the
 * base cleanup.
 */
using Base.Managers;
using Injection;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.HillClimb
{
    public class HillClimbMapPointMediator : BaseMediatorWithData<HillClimbMapPointView, HillClimbMapPointDataVO>
    {
        [Inject]
        private IHillClimbManager _hillClimbManager;

        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IHintManager _hintManager;

        /// <summary>
        /// Reads the view's anchor transform every time it is accessed, so it returns the anchor's
        /// current world position.
        /// </summary>
        public Vector3 PlayerIconPosition => Target.PlayerIconPosition;
              
        public override void Mediate(object value)
        {
            base.Mediate(value);

            UpdateLabels();
            MarkPoint(_hillClimbManager.Level);

            // A random delay of 0 to 2 seconds for each point, so the animators on the map do not
            // start in step.
            Target.AnimateWithDelay(Random.Range(0f, 2f));
        }

        public override void UnMediate()
        {
            Target.OnClick -= LoadLevel;
            Target.OnClick -= ShowAlreadyCompleteHint;
            Target.OnClick -= ShowCompletePreviousHint;

            base.UnMediate();
        }
        
        private void LoadLevel()
        {
            // Returns before the tap sound, so an open window makes the click silent.
            if (_windowsManager.TotalOpened > 0)
            {
                return;
            }
            
            _soundManager.Play(AudioNames.TapButtonSound);

            // Checked again at click time, because the point's state was fixed at Mediate and the
            // manager may have changed since.
            if (Data.pointNumber.Equals(_hillClimbManager.Level) && 
                !_hillClimbManager.IsRewardReceived)
            {
                _windowsManager.Open(Base.Managers.WindowId.HILL_CLIMB_LEVEL_START);
            }
        }

        private void MarkPoint(int currentLevel)
        {
            // A received reward marks every point completed. Otherwise, with level 2, points 0 and
            // 1 are completed, point 2 is current and higher points are closed.
            if (Data.pointNumber < currentLevel || _hillClimbManager.IsRewardReceived)
            {
                MarkAsCompleted();
            }
            else if(currentLevel.Equals(Data.pointNumber))
            {
                MarkAsCurrent();
            }
            else
            {
                MarkAsClosed();
            }
        }

        private void MarkAsCompleted()
        {
            Target.OnClick += ShowAlreadyCompleteHint;
            Target.LevelItemShine = true;
            Target.CompleteMarkIcon = true;
            Target.NumberLabel = false;
        }

        private void MarkAsClosed()
        {
            Target.OnClick += ShowCompletePreviousHint;
            Target.LevelItemShine = false;
            Target.CompleteMarkIcon = false;
            Target.NumberLabel = true;
        }

        private void MarkAsCurrent()
        {
            Target.OnClick += LoadLevel;
            Target.LevelItemShine = true;
            Target.CompleteMarkIcon = false;
            Target.NumberLabel = true;
        }

        private void ShowAlreadyCompleteHint()
        {
            SpawnHint("HintAlreadyCompleteThis");
        }

        private void ShowCompletePreviousHint()
        {
            SpawnHint("HintPassLevel");
        }

        private void SpawnHint(string localeKey)
        {
            // Any open window suppresses the message hint.
            if (_windowsManager.TotalOpened > 0)
            {
                return;
            }
            
            _hintManager.Notify(new HintData
            {
                type = HintType.Message,
                messageKey = localeKey
            });
        }

        private void UpdateLabels()
        {
            // Shows a one-based number, so point 0 is labelled "1".
            Target.NumberText = (Data.pointNumber + 1).ToString();
        }
    }
}

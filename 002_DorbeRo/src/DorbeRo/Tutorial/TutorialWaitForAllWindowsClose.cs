/*
 * Completes once no window is open. Do finishes at once if the count is already zero; otherwise
 * OnTick polls the windows manager every TutorialRepeatActionDelay seconds until it is.
 */
using Base.Managers;
using Injection;
using MVC;
using UnityEngine;

namespace DorbeRo.Tutorial
{
    public class TutorialWaitForAllWindowsClose : TutorialAction
    {
        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private ITick _tick;

        private float _startTime;

        public TutorialWaitForAllWindowsClose()
        {
        }

        public override bool Do()
        {
            if (TryToComplete())
            {
                return true;
            }

            _tick.TICK += OnTick;
            _startTime = Time.time;

            return false;
        }

        private bool TryToComplete()
        {
            return _windowsManager.TotalOpened <= 0;
        }

        private void OnTick()
        {
            // Ticks in between do nothing, and a failed check restarts the wait. With a delay of
            // 0.5 s, checks fall about 0.5 s, 1 s and 1.5 s after Do.
            if (Time.time - _startTime >= Constants.CommonConstants.TutorialRepeatActionDelay)
            {
                if (TryToComplete())
                {
                    _tick.TICK -= OnTick;
                    Complete(true);
                }
                else
                {
                    _startTime = Time.time;
                }
            }
        }
    }
}

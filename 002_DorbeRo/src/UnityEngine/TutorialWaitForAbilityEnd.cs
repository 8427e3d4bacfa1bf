/*
 * Waits until no ability is active on the match field. Do checks once and completes at once if
 * none is active. Otherwise it subscribes to the tick event and checks again every
 * TutorialRepeatActionDelay seconds. It unsubscribes and completes once IsAbilityActive reads
 * false.
 */
using MVC;
using Match2;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialWaitForAbilityEnd : TutorialAction
    {
        [Injection.Inject]
        private ITick _tick;

        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;

        private float _startTime;

        public TutorialWaitForAbilityEnd()
        {
        }

        public override bool Do()
        {
            if (TryToComplete())
                return true;
            
            _tick.TICK += OnTick;
            _startTime = Time.time;
            
            return false;
        }

        private bool TryToComplete()
        {
            if (Match2Events.IsAbilityActive)
            {
                return false;
            }
            return true;
        }

        private void OnTick()
        {
            if (Time.time - _startTime >= DorbeRo.Constants.CommonConstants.TutorialRepeatActionDelay)
            {
                if (TryToComplete())
                {
                    _tick.TICK -= OnTick;
                    Complete();
                }
                else
                {
                    // Restarting the timer after a failed check keeps checks one delay apart
                    // instead of running on every tick.
                    _startTime = Time.time;
                }
            }
        }
    }
}

/*
 * Waits until the field holds at least one power-up of a given type, then passes all their
 * positions to SetPositionForClick. Do tries once and completes at once if that succeeds.
 * Otherwise it polls on each tick, retrying every TutorialRepeatActionDelay seconds, and completes
 * when a try succeeds.
 */
using System.Collections.Generic;
using MVC;
using Match2;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialEnablePowerUpsOfTypeAction : TutorialAction
    {
        [Injection.Inject]
        private ITick _tick;

        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;

        private Match2.PowerUp _powerUp;

        private float _startTime;

        public TutorialEnablePowerUpsOfTypeAction(Match2.PowerUp powerUp)
        {
            _powerUp = powerUp;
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
            List<Vector2> items = Match2Events.GetAllMatrixPositionPowerUpByType(_powerUp);
            // A null result and an empty list both count as not found.
            if (items == null || items.Count.Equals(0))
                return false;

            Match2Events.SetPositionForClick(items);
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
                    // Resetting the start time keeps tries one full delay apart. With a delay of
                    // 1, a miss at 1 s leads to the next try at 2 s, not on every tick in between.
                    _startTime = Time.time;
                }
            }
        }
    }
}

/*
 * Highlights one power-up of a given type on the field. Do first disables all cells through the
 * game tutorial manager, then searches for power-ups of that type. The first position found is
 * passed to the cleanup manager's CleanupItem. If none exists yet, the action polls on each tick
 * and retries every TutorialRepeatActionDelay seconds until one appears.
 */
using System.Collections.Generic;
using MVC;
using Match2;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialHighlightPowerUpAction:TutorialAction
    {
        [Injection.Inject]
        private ITick _tick;
        [Injection.Inject] 
        private IMatch2Bridge _match2Bridge;
        
        private Match2.PowerUp _powerUp;
        private float _startTime;
        
        public TutorialHighlightPowerUpAction(Match2.PowerUp powerUp)
        {
            _powerUp = powerUp;
        }

        public override bool Do()
        {
            _gameTutorialManager.DisableAllCells();
            
            if (TryToComplete())
                return true;
            
            _tick.TICK += OnTick;
            _startTime = Time.time;
            
            return false;
        }

        private bool TryToComplete()
        {
            List<Vector2> items = Match2Events.GetAllMatrixPositionPowerUpByType(_powerUp);
            if (items == null || items.Count.Equals(0))
                return false;

            // Only items[0] is used; when two power-ups match, the one listed first is chosen.
            _tutorialCleanupManager.CleanupItem(items[0]);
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
                    _startTime = Time.time;
                }
            }
        }
    }
}

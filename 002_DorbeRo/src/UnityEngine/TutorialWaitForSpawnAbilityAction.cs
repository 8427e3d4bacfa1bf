/*
 * Waits a fixed TutorialLevelAbilitySpawnTIme seconds after Do, measured on each tick, then
 * unsubscribes and completes; nothing on the field is inspected.
 */
using MVC;
using Match2;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialWaitForSpawnAbilityAction : TutorialAction
    {
        [Injection.Inject]
        private ITick _tick;

        private float _startTime;
        
        public TutorialWaitForSpawnAbilityAction()
        {
        }

        public override bool Do()
        {
            _tick.TICK += OnTick;
            _startTime = Time.time;
            
            return false;
        }

        private void OnTick()
        {
            if ( (Time.time - _startTime) >= DorbeRo.Constants.CommonConstants.TutorialLevelAbilitySpawnTIme )
            {
                _tick.TICK -= OnTick;
                Complete();
            }
        }
    }
}

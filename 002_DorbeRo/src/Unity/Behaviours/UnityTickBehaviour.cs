/*
 * Drives the timer's tick manager from Unity's frame loop: Update calls Tick, LateUpdate calls
 * PostTick and FixedUpdate calls FixedTick. Until Initialize sets the manager, the callbacks do
 * nothing.
 */
using Match2.Services;
using Match2.Tasks;
using UnityEngine;

namespace Unity.Behaviours
{
    public class UnityTickBehaviour : MonoBehaviour
    {
        public ITick Tick;

        public UnityTickBehaviour()
        {
            
        }

        public void Initialize(TimerService timerService)
        {
            Tick = timerService.TickManager;
        }

        private void Update()
        {
            if (Tick != null)
                Tick.Tick();
        }

        private void LateUpdate()
        {
            if (Tick != null)
                Tick.PostTick();
        }

        private void FixedUpdate()
        {
            if (Tick != null)
                Tick.FixedTick();
        }

        public void ForceUpdate()
        {
            // Runs one Tick outside Unity's loop; PostTick and FixedTick are not called.
            Update();
        }
    }
}

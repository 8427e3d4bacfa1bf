/*
 * A task whose enumerator waits Delay seconds, measured in Unity's Time.time, and then runs a
 * timer of length Duration. It calls the start hook once, the update hook on every tick, and the
 * finish hook once Time.time passes the finish time, after which the enumeration ends. Subclasses
 * override the hooks and can read CalculateTimeLerpFactor to get progress between 0 and 1.
 */
using System.Collections;
using Tasks;
using UnityEngine;

namespace Traveling.Enumerators
{
    public class TimerAsyncTaskBase : Task
    {
        public TimerAsyncTaskBase(float duration, float delay = 0f)
        {
            Delay = delay;
            Duration = duration;
            YieldInstruction = new TaskNextTick();
            // Creating the iterator does not run its body. ActivationTime and FinishTime are
            // captured on the first MoveNext, so the delay counts from when the task first ticks,
            // not from construction.
            _enumerator = GetEnumerator();
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        protected float Duration { get; private set; }
        protected float Delay { get; private set; }
        private float ActivationTime { get; set; }
        private float FinishTime { get; set; }
        protected TaskInstruction YieldInstruction { get; set; }
        private bool IsCompleted { get; set; }

        private IEnumerator GetEnumerator()
        {
            ActivationTime = Time.time + Delay;
            FinishTime = ActivationTime + Duration;
            while (Time.time < ActivationTime)
            {
                // Every yield returns YieldInstruction, which is a next-tick instruction unless a
                // subclass replaces it.
                yield return YieldInstruction;
            }
            
            OnTimerStartedCallback();
            while (!IsCompleted)
            {
                // Update runs before the finish check, so the last tick gets both an update call
                // and the finish call.
                OnTimerUpdatedCallback();
                // The comparison is strict, so a tick where Time.time equals FinishTime still
                // counts as running.
                if (Time.time > FinishTime)
                {
                    OnTimerFinishedCallback();
                    IsCompleted = true;
                }

                yield return YieldInstruction;
            }
        }

        protected virtual void OnTimerStartedCallback()
        {
        }

        protected virtual void OnTimerUpdatedCallback()
        {
        }

        protected virtual void OnTimerFinishedCallback()
        {
        }

        /// <summary>
        /// Example: with activation at 10 and finish at 12, time 11 gives 0.5, and time 13 gives
        /// 1.5, which is clamped to 1. During the delay the value is negative, so it is clamped to
        /// 0.
        /// </summary>
        protected float CalculateTimeLerpFactor()
        {
            var time = Time.time;
            var duration = FinishTime - ActivationTime;
            var elapsedTime = time - ActivationTime;
            var lerpFactorWithoutClamp = elapsedTime / duration;
            var lerpFactor = Mathf.Clamp(lerpFactorWithoutClamp, 0f, 1f);
            return lerpFactor;
        }
    }
}

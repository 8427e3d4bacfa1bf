/*
 * Turns a press-and-hold into a repeating counter. A left press records the time, and once it has
 * been held for more than 1000 ms, Update ticks. It raises START on the first tick and COUNT on
 * every tick, with a step value from the delta array, and the wait between ticks depends on the
 * iteration. Releasing, leaving the button or disabling it ends the hold and raises END with the
 * last step, or 1 for a short tap.
 */
namespace UnityEngine.UI
{
	using System;
	using Base;

    /// <summary>
    ///     Counting behaviour with fixing delay for editing
    /// </summary>
    public sealed class ButtonLabelCounter : ButtonLabel
    {
        readonly OneListener<int> _count = new OneListener<int>();
        readonly OneListener _start = new OneListener();
        readonly OneListener<int> _end = new OneListener<int>();
        readonly OneListener _onPointerDown = new OneListener();

        int _currentCount;
        bool _pressed;
        float _pressedTime;

        bool _repeatStart;
        float _startRepeatTime;

        float _deltaTime;
        float _needTickTime;

        /// <summary>
        /// Milliseconds, matching the Time property; the tick schedule below uses seconds.
        /// </summary>
        float _delayForStartRepeat = 1000;

        /// <summary>
        /// Tick intervals in seconds by iteration: iterations 1-2 wait 1 s, 3-6 wait 0.5 s, and 7
        /// onward 0.2 s. Held from 0 s, ticks land near 1, 2, 3, 3.5, 4, 4.5, 5 and 5.2 s.
        /// </summary>
        private static readonly DelayEditCounter[] _delaysEditCounterArray = new []
        {
            new DelayEditCounter(1f, 0, 2f),
            new DelayEditCounter(.5f, 3, 6f),
            new DelayEditCounter(.2f, 7, int.MaxValue) 
        };

        private class DelayEditCounter
        {
            public readonly float Delay;
            public readonly float MinCounter;
            public readonly float MaxCounter;

            public DelayEditCounter (float delay, float minCounter, float maxCounter)
            {
                Delay = delay;
                MinCounter = minCounter;
                MaxCounter = maxCounter;
            }

        }

        /// <summary>
        /// Step reported for each iteration: the first tick reports 1, the sixth 10, and the
        /// eleventh onward 100.
        /// </summary>
        int[] _deltaArray = new []
        {
            1,2,3,4,5,10,20,40,60,80,100
        }; 

        public event Action<int> COUNT
        {
            add { _count.Add(value); }
            remove { _count.Remove(value); }
        }

        public event Action START
        {
            add { _start.Add(value); }
            remove { _start.Remove(value); }
        }

        public event Action<int> END
        {
            add { _end.Add(value); }
            remove { _end.Remove(value); }
        }

        public event Action POINTER_DOWN
        {
            add { _onPointerDown.Add(value); }
            remove { _onPointerDown.Remove(value); }
        }

        /// <summary>
        /// GetCountByIteration indexes this array, so it needs at least one element.
        /// </summary>
        public void SetDeltaArray(int[] array)
        {
            _deltaArray = array;
        }

        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (eventData.button != UnityEngine.EventSystems.PointerEventData.InputButton.Left || !IsInteractable())
                return;

            _currentCount = 0;
            _pressedTime = Time;
            // Repeating begins only after this point; _needTickTime is 0 at this stage, so the
            // first tick follows as soon as the delay passes.
            _startRepeatTime = _pressedTime + _delayForStartRepeat;

            _onPointerDown.Invoke();

            _pressed = true;
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            // Each end path checks _pressed, so END fires once per press even if both exit and
            // release occur.
            if(_pressed) 
                InvokeEnd();
        }

        public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            if(_pressed) 
                InvokeEnd();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if(_pressed)
                InvokeEnd();
        }

        float Time
        {
            // Milliseconds since startup, truncated to a whole number.
            get { return (int)(UnityEngine.Time.unscaledTime * 1000); }
        }

        bool NeedStartRepeat
        {
            get { return Time > _startRepeatTime; }
        }

        public void InvokeEnd()
        {
            _needTickTime = 0;
            _pressed = false;
            // A release before any tick counts as a single step of 1.
            _end.Invoke(_currentCount == 0 ? 1 : GetCountByIteration(_currentCount));
        }

        void Update()
        {
            if(!_pressed)
                return;

            if (NeedStartRepeat && UnityEngine.Time.unscaledTime >= _needTickTime)
            {
                if (_currentCount == 0)
                    _start.Invoke();

                _currentCount++;
                _count.Invoke(GetCountByIteration(_currentCount));
                
                _needTickTime = UnityEngine.Time.unscaledTime + GetDelayByIteration(_currentCount);
            }
        }

        /// <summary>
        /// Iteration is 1-based; past the array's end the last step repeats, e.g. iteration 15 with
        /// the default array gives 100.
        /// </summary>
        private int GetCountByIteration(int iterayionIndex)
        {
            if(iterayionIndex <= _deltaArray.Length)
            {
                return _deltaArray[iterayionIndex - 1];
            }

            return _deltaArray[_deltaArray.Length - 1];
        }

        private float GetDelayByIteration(int iterayionIndex)
        {
            for(int i = 0; i < _delaysEditCounterArray.Length; i++)
            {
                if(iterayionIndex >= _delaysEditCounterArray[i].MinCounter && iterayionIndex <= _delaysEditCounterArray[i].MaxCounter)
                {
                    return _delaysEditCounterArray[i].Delay;
                }
            }

            return 1f;
        }
    }
}

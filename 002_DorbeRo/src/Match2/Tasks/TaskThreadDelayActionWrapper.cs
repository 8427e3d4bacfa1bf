/*
 * Turns an action into a delayed one-shot enumerator. The first MoveNext returns true, and Current
 * then yields the TaskWait, whose finish time is fixed at construction. The delay therefore counts
 * from when the wrapper was created, not from its first step. The second MoveNext calls the action
 * and returns false.
 */
using System;
using System.Collections;


namespace Match2.Tasks
{
    internal class TaskThreadDelayActionWrapper : IEnumerator
    {
        private readonly Action<Task> _actionTask;
        private readonly Task _task;
        private readonly Action _action;
        private readonly TaskWait _wait;

        /// <summary>
        /// Step counter: 0 before the start, 1 while the wait is being yielded, and 2 once the
        /// action has been called. Reset sets it back to 0.
        /// </summary>
        private byte _state;

        public TaskThreadDelayActionWrapper(Action<Task> action, Task task, int delayMilliseconds)
        {
            _actionTask = action;
            _task = task;
            _wait = new TaskWait(delayMilliseconds);
        }

        public TaskThreadDelayActionWrapper(Action action, int delayMilliseconds)
        {
            _action = action;
            _wait = new TaskWait(delayMilliseconds);
        }

        public bool MoveNext()
        {
            _state++;
            switch (_state)
            {
                case 1:
                    return true;

                case 2:
                    if (_actionTask != null)
                        _actionTask(_task);
                    else if (_action != null)
                        _action();
                    break;
            }
            return false;
        }

        public void Reset()
        {
            _state = 0;
        }

        public object Current
        {
            get
            {
                switch (_state)
                {
                    case 1:
                        return _wait;

                    default:
                        return null;
                }
            }
        }
    }
}

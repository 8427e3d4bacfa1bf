/*
 * Adapts an action, with or without its task, to IEnumerator so a pool can run it as a one-step
 * task. The first MoveNext calls the action, and every call returns false, so the run ends after
 * that step.
 */
using System;
using System.Collections;


namespace Match2.Tasks
{
    /// <summary>
    /// Wrapper for executing actions using the expressions IEnumerator.MoveNext() and IEnumerator.Current
    /// </summary>
    internal class TaskThreadActionWrapper : IEnumerator
    {
        private readonly Action<Task> _actionTask;
        private readonly Task _task;

        private readonly Action _action;

        private bool _completed;

        public TaskThreadActionWrapper(Action<Task> action, Task task)
        {
            _actionTask = action;
            _task = task;
        }

        public TaskThreadActionWrapper(Action action)
        {
            _action = action;
        }

        public bool MoveNext()
        {
            if (!_completed)
            {
                // Set before the call, so a throwing action or a repeated MoveNext never runs the
                // action a second time.
                _completed = true;

                if (_actionTask != null)
                    _actionTask(_task);
                else if (_action != null)
                    _action();
            }

            return false;
        }

        public void Reset()
        {
        }

        public object Current
        {
            get { return null; }
        }
    }
}

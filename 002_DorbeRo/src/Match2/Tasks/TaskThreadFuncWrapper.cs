/*
 * Adapts a function to a one-step enumerator that stores its return value in the task's Result.
 * The constructor chooses the variant through _state: 1 calls the function with its task, and 2
 * calls it without. The first MoveNext sets _state to 3 before calling, so later calls do nothing,
 * and every call returns false.
 */
using System;
using System.Collections;


namespace Match2.Tasks
{
    internal class TaskThreadFuncWrapper<T> : IEnumerator
    {
        private readonly Func<Task<T>, T> _funcTask;
        private readonly Task<T> _task;
        private readonly Func<T> _func;

        private byte _state;

        public TaskThreadFuncWrapper(Func<Task<T>, T> func, Task<T> task)
        {
            _funcTask = func;
            _task = task;
            _state = 1;
        }

        public TaskThreadFuncWrapper(Func<T> func, Task<T> task)
        {
            _func = func;
            _task = task;
            _state = 2;
        }

        public bool MoveNext()
        {
            switch (_state)
            {
                case 1:
                    _state = 3;
                    _task.Result = _funcTask(_task);
                    break;
                case 2:
                    _state = 3;
                    _task.Result = _func();
                    break;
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

/*
 * A task that produces a value of type T from a delegate, wrapped in a TaskThreadFuncWrapper. Both
 * constructors set _enumerator after the base constructor has run, because the wrapper is given
 * this task.
 */
#pragma warning disable 1591

using System;

namespace Match2.Tasks
{
    public class FuncTask<T> : Task<T>
    {
        public FuncTask(Func<T> func)
        {
            _enumerator = new TaskThreadFuncWrapper<T>(func, this);
        }

        /// <summary>
        /// This delegate receives the task itself as its argument.
        /// </summary>
        public FuncTask(Func<Task<T>, T> func)
        {
            _enumerator = new TaskThreadFuncWrapper<T>(func, this);
        }
    }
}

/*
 * Turns a one-shot Execute into an enumerator-driven Task: the first step calls Execute, then the
 * enumerator yields each step until a subclass sets IsCompleted, possibly later from a callback.
 */
using System.Collections;
using Tasks;

namespace Traveling.Enumerators
{
    public class AsyncTaskBase : Task
    {
        protected bool IsCompleted { private get; set; }

        protected AsyncTaskBase()
        {
            _enumerator = GetEnumerator();
        }

        private IEnumerator GetEnumerator()
        {
            Execute();
            while (!IsCompleted)
            {
                yield return null;
            }
        }

        protected virtual void Execute()
        {
        }
    }
}

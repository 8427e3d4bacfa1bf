using System;
using System.Collections.Generic;
using Tasks;

namespace Match2.Tasks
{
    /// <summary>
    /// A task that carries a Result and raises a Complete event with the task itself as the
    /// argument. Listeners are kept in a OneListener.
    /// </summary>
    public class Task<T> : Task, ITask<T>
    {
        private readonly OneListener<ITask<T>> _completeListener = new OneListener<ITask<T>>();

        public Task()
        {
        }

        public event Action<ITask<T>> Complete
        {
            add { _completeListener.Add(value); }
            remove { _completeListener.Remove(value); }
        }

        public T Result { get; set; }


        /// <summary>
        /// An exception from a listener is logged and not rethrown. The finally block empties the
        /// listener list whether or not a listener threw, so each subscription fires at most once.
        /// </summary>
        internal override void OnComplete()
        {
            try
            {
                _completeListener.Invoke(this);
            }
            catch (Exception exception)
            {
                MVC.Log.Exception(exception);
            }
            finally
            {
                _completeListener.RemoveAll();
            }
        }
    }
}

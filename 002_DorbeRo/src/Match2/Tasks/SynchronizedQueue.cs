/*
 * A queue wrapper that makes each operation on the inner LinkedQueue atomic by locking one private
 * object per instance. SyncRoot exposes that same object, so a caller can lock it to keep a
 * compound step, such as checking Count and then calling Dequeue, free from other threads in
 * between.
 */
using System.Collections;
using System.Collections.Generic;
using Tasks;

namespace Match2.Tasks
{
    public class SynchronizedQueue<T> : IEnumerable<T>
    {
        readonly LinkedQueue<T> _queue;
        readonly object _root;

        /// <summary>
        /// The constructor is internal, so instances come only from inside this assembly. The queue
        /// passed in is used directly rather than copied.
        /// </summary>
        internal SynchronizedQueue(LinkedQueue<T> queue)
        {
            _queue = queue;
            _root = new object();
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        public object SyncRoot
        {
            get { return _root; }
        }

        public int Count
        {
            get
            {
                lock (_root)
                    return _queue.Count;
            }
        }

        public void Clear()
        {
            lock (_root)
            {
                _queue.Clear();
            }
        }

        public bool Contains(T obj)
        {
            lock (_root)
                return _queue.Contains(obj);
        }

        public void Enqueue(T value)
        {
            lock (_root)
                _queue.Enqueue(value);
        }

        public T Dequeue()
        {
            lock (_root)
                return _queue.Dequeue();
        }

        /// <summary>
        /// The lock covers only getting the enumerator. The iteration that follows runs without the
        /// lock.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            lock (_root)
                return _queue.GetEnumerator();
        }


        public IEnumerator GetEnumerator()
        {
            lock (_root)
                return _queue.GetEnumerator();
        }

        public T Peek()
        {
            lock (_root)
                return _queue.Peek();
        }

        public bool Remove(T task)
        {
            lock (_root)
                return _queue.Remove(task);
        }
    }
}

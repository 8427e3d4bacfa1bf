using System.Collections;
using System.Collections.Generic;

namespace Match2.Tasks
{
    /// <summary>
    /// A list whose calls each take the lock on SyncRoot; lock SyncRoot around a loop over it.
    /// </summary>
    public class SynchronizedList<T> : IEnumerable<T>
    {
        private readonly List<T> _list;
        private readonly object _root = new object();

        public SynchronizedList(List<T> list)
        {
            _list = list;
        }

        public object SyncRoot { get { return _root; } }

        public int Count
        {
            get
            {
                lock (_root)
                    return _list.Count;
            }
        }

        public void Add(T item)
        {
            lock (_root)
                _list.Add(item);
        }

        public bool Remove(T item)
        {
            lock (_root)
                return _list.Remove(item);
        }

        public bool Contains(T item)
        {
            lock (_root)
                return _list.Contains(item);
        }

        public void Clear()
        {
            lock (_root)
                _list.Clear();
        }

        public void CopyTo(T[] array, int index)
        {
            lock (_root)
                _list.CopyTo(array, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

using System.Collections;
using System.Collections.Generic;

namespace Match2.Tasks
{
    /// <summary>
    /// A queue that can also remove an item from any place in it.
    /// </summary>
    public class LinkedQueue<T> : IEnumerable<T>
    {
        private readonly LinkedList<T> _list = new LinkedList<T>();

        public int Count { get { return _list.Count; } }

        public void Enqueue(T value)
        {
            _list.AddLast(value);
        }

        public T Dequeue()
        {
            var value = _list.First.Value;
            _list.RemoveFirst();
            return value;
        }

        public T Peek()
        {
            return _list.First.Value;
        }

        public bool Remove(T value)
        {
            return _list.Remove(value);
        }

        public bool Contains(T value)
        {
            return _list.Contains(value);
        }

        public void Clear()
        {
            _list.Clear();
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

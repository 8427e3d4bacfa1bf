using System;
using System.Collections;
using System.Collections.Generic;

namespace Tasks
{
	/// <summary>
	/// Synchronized Queue is utilized for returning a thread safe enumarator
	/// and for synchronizing access in the task thread pool
	/// </summary>
	public class SynchronizedQueue<T> : IEnumerable<T>
	{
		/// <summary>
		/// All access to this queue goes through the lock on _root; keep it private to this wrapper
		/// so no caller can change it unlocked.
		/// </summary>
		private readonly LinkedQueue<T> _queue;
		/// <summary>
		/// A mutex object to lock critical sections
		/// </summary>
		private readonly object _root;
		/// <summary>
		/// Constructor for synchronized queue
		/// </summary>
		/// <param name="queue"></param>
		internal SynchronizedQueue(LinkedQueue<T> queue)
		{
			_queue = queue;
			// A private lock object, so callers can take the same lock only through SyncRoot.
			_root = new object();
		}
		/// <summary>
		/// Returns true
		/// </summary>
		public bool IsSynchronized
		{
			get { return true; }
		}
		/// <summary>
		/// Returns the mutex object to synchronize
		/// </summary>
		public object SyncRoot
		{
			get { return _root; }
		}
		/// <summary>
		/// Returns count of queue
		/// </summary>
		public int Count
		{
			get
			{
				// Count is read under the lock but may change as soon as the lock is released.
				lock (_root)
					return _queue.Count;
			}
		}
		/// <summary>
		/// Clears the queue
		/// </summary>
		public void Clear()
		{
			lock (_root)
				_queue.Clear();
		}
		/// <summary>
		/// Returns true if the given item exitst on the queue
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool Contains(T obj)
		{
			lock (_root)
				return _queue.Contains(obj);
		}
		/// <summary>
		/// Enqueue method
		/// </summary>
		/// <param name="value"></param>
		public void Enqueue(T value)
		{
			lock (_root)
				_queue.Enqueue(value);
		}
		/// <summary>
		/// Deqyue method
		/// </summary>
		/// <returns></returns>
		public T Dequeue()
		{
			lock (_root)
				return _queue.Dequeue();
		}
		/// <summary>
		/// Returns the synchronized queue enumarator
		/// </summary>
		/// <returns></returns>
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			// The lock covers only creating the enumerator, not the loop; lock SyncRoot around the
			// whole loop to iterate without concurrent changes.
			lock (_root)
				return _queue.GetEnumerator();
		}
		/// <summary>
		/// Returns the synchronized queue enumarator
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Same as above: the lock is released before the first element is read.
			lock (_root)
				return _queue.GetEnumerator();
		}
		/// <summary>
		/// Returns the head of the queue which is not dequeued, just peeked
		/// </summary>
		/// <returns></returns>
		public T Peek()
		{
			lock (_root)
				return _queue.Peek();
		}
		/// <summary>
		/// Removes the item from queue
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public bool Remove(T task)
		{
			lock (_root)
				return _queue.Remove(task);
		}
	}
}

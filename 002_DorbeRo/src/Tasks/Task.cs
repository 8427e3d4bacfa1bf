using System;
using MVC;

namespace Tasks
{
	/// <summary>
	/// Generic task class, implements ITask
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class Task<T> : Task, ITask<T>
	{
		private readonly OneListener<ITask<T>> _completeListener = new OneListener<ITask<T>>();
		/// <summary>
		/// Constructor for task
		/// </summary>
		public Task()
		{
		}
		/// <summary>
		/// This event triggers when task completed
		/// </summary>
		public event Action<ITask<T>> Complete
		{
			add { _completeListener.Add(value); }
			remove { _completeListener.Remove(value); }
		}
		/// <summary>
		/// Result of task
		/// </summary>
		public T Result { get; set; }

		/// <summary>
		/// Invokes <code>Complete</code>
		/// </summary>
		internal override void OnComplete()
		{
			try
			{
				// A throwing listener does not stop completion; the exception is logged only in
				// sandbox builds.
				_completeListener.Invoke(this);
			}
			catch (Exception exception)
			{
				if (Base.Constants.Defines.SANDBOX)
					Log.Exception(exception);
			}
			finally
			{
				// Listeners are dropped after the single call, so each subscriber hears completion
				// at most once.
				_completeListener.RemoveAll();
			}
		}
	}
}

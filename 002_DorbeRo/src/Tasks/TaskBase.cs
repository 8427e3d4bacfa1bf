using System;
using System.Collections;
using System.Collections.Generic;
using MVC;

namespace Tasks
{
	/// <summary>
	/// A task steps its enumerator through the scheduler's pools. What the scheduler needs to know
	/// about it (scheduler, state, threads, last instruction) is kept as data under the Markers.
	/// </summary>
	public class Task : ITask
	{
		public static class Markers
		{
			public static readonly object TaskSchedulerMarker = new object();
			public static readonly object TaskStateMarker = new object();
			public static readonly object NextThreadExecuterMarker = new object();
			public static readonly object CurrentThreadExecuterMarker = new object();
			public static readonly object LastStateMarker = new object();
		}

		protected IEnumerator _enumerator;
		private readonly Dictionary<object, object> _data = new Dictionary<object, object>();
		private readonly OneListener<ITask> _completeListener = new OneListener<ITask>();
		private readonly OneListener<ITask> _abortedListener = new OneListener<ITask>();

		public Task()
		{
		}

		public Task(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			_enumerator = enumerator;
			SetData(Markers.NextThreadExecuterMarker, execute);
		}

		public event Action<ITask> Complete
		{
			add { _completeListener.Add(value); }
			remove { _completeListener.Remove(value); }
		}

		public event Action<ITask> Aborted
		{
			add { _abortedListener.Add(value); }
			remove { _abortedListener.Remove(value); }
		}

		public IEnumerator Enumerator { get { return _enumerator; } }

		public TaskScheduler Scheduler { get { return GetData(Markers.TaskSchedulerMarker) as TaskScheduler; } }

		public TaskState State
		{
			get
			{
				var state = GetData(Markers.TaskStateMarker);
				return state == null ? TaskState.Created : (TaskState) state;
			}
		}

		public TaskThreadExecute NextThreadExecute
		{
			get
			{
				var execute = GetData(Markers.NextThreadExecuterMarker);
				return execute == null ? TaskThreadExecute.Main : (TaskThreadExecute) execute;
			}
		}

		/// <summary>
		/// Subclasses set here the thread their next step runs on.
		/// </summary>
		protected TaskThreadExecute _nextThreadExecute
		{
			set { SetData(Markers.NextThreadExecuterMarker, value); }
		}

		public object LastInstruction { get { return GetData(Markers.LastStateMarker); } }

		/// <summary>
		/// The scheduler this task runs under; a task hands its inner tasks to it.
		/// </summary>
		protected TaskScheduler _scheduler { get { return Scheduler; } }

		public void SetData(object marker, object value)
		{
			lock (_data)
				_data[marker] = value;
		}

		public object GetData(object marker)
		{
			object value;
			lock (_data)
				_data.TryGetValue(marker, out value);
			return value;
		}

		/// <summary>
		/// Called before each step: a task that has not ended is Executing.
		/// </summary>
		public void Tick()
		{
			var state = State;
			if (state == TaskState.Created)
				SetData(Markers.TaskStateMarker, TaskState.Executing);
		}

		/// <summary>
		/// A task not started yet, or not given to a scheduler, is aborted at once; a running one
		/// is aborted by its pool before its next step.
		/// </summary>
		public void Abort()
		{
			var state = State;
			if (state == TaskState.Completed || state == TaskState.Aborted || state == TaskState.AbortRequested)
				return;
			if (Scheduler == null)
			{
				SetData(Markers.TaskStateMarker, TaskState.Aborted);
				OnAborted();
				return;
			}
			SetData(Markers.TaskStateMarker, TaskState.AbortRequested);
		}

		/// <summary>
		/// The Complete listeners hear the end first, then OnComplete runs for subclasses with
		/// their own listeners.
		/// </summary>
		internal void Finish()
		{
			SetData(Markers.TaskStateMarker, TaskState.Completed);
			try
			{
				_completeListener.Invoke(this);
			}
			catch (Exception exception)
			{
				if (Base.Constants.Defines.SANDBOX)
					Log.Exception(exception);
			}
			finally
			{
				_completeListener.RemoveAll();
				_abortedListener.RemoveAll();
			}
			OnComplete();
		}

		internal virtual void OnComplete()
		{
		}

		internal virtual void OnAborted()
		{
			try
			{
				_abortedListener.Invoke(this);
			}
			catch (Exception exception)
			{
				if (Base.Constants.Defines.SANDBOX)
					Log.Exception(exception);
			}
			finally
			{
				_abortedListener.RemoveAll();
				_completeListener.RemoveAll();
			}
		}
	}
}

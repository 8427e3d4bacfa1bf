using System;
using System.Collections;
using MVC;

namespace Tasks
{
	/// <summary>
	/// A task steps its enumerator through the scheduler's pools. The framework's Task and the
	/// board's (Match2.Tasks.Task) are this one, each with its own scheduler and thread choice
	/// (TaskBase&lt;TScheduler, TThreadExecute&gt;).
	/// </summary>
	public class TaskBase : TaskData, ITask
	{
		private readonly OneListener<ITask> _completeListener = new OneListener<ITask>();
		private readonly OneListener<ITask> _abortedListener = new OneListener<ITask>();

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

		public TaskState State
		{
			get
			{
				var state = GetData(Markers.TaskStateMarker);
				return state == null ? TaskState.Created : (TaskState) state;
			}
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
			if (GetData(Markers.TaskSchedulerMarker) == null)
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
				LogListenerException(exception);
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

		/// <summary>
		/// A failing Complete or Aborted listener is logged in sandbox builds.
		/// </summary>
		internal virtual void LogListenerException(Exception exception)
		{
			if (Base.Constants.Defines.SANDBOX)
				Log.Exception(exception);
		}

		internal virtual void OnAborted()
		{
			try
			{
				_abortedListener.Invoke(this);
			}
			catch (Exception exception)
			{
				LogListenerException(exception);
			}
			finally
			{
				_abortedListener.RemoveAll();
				_completeListener.RemoveAll();
			}
		}
	}

	public class TaskBase<TScheduler, TThreadExecute> : TaskBase
		where TScheduler : class
		where TThreadExecute : struct
	{
		public TaskBase()
		{
		}

		public TaskBase(IEnumerator enumerator, TThreadExecute execute)
		{
			_enumerator = enumerator;
			SetData(Markers.NextThreadExecuterMarker, execute);
		}

		public TScheduler Scheduler { get { return GetData(Markers.TaskSchedulerMarker) as TScheduler; } }

		/// <summary>
		/// Main (the first of both thread choices) until one is set.
		/// </summary>
		public TThreadExecute NextThreadExecute
		{
			get
			{
				var execute = GetData(Markers.NextThreadExecuterMarker);
				return execute == null ? default(TThreadExecute) : (TThreadExecute) execute;
			}
		}

		/// <summary>
		/// Subclasses set here the thread their next step runs on.
		/// </summary>
		protected TThreadExecute _nextThreadExecute
		{
			set { SetData(Markers.NextThreadExecuterMarker, value); }
		}

		/// <summary>
		/// The scheduler this task runs under; a task hands its inner tasks to it.
		/// </summary>
		protected TScheduler _scheduler { get { return Scheduler; } }
	}

	public class Task : TaskBase<TaskScheduler, TaskThreadExecute>
	{
		public Task()
		{
		}

		public Task(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
			: base(enumerator, execute)
		{
		}
	}
}

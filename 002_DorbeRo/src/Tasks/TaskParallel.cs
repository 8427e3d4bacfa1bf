using System.Collections;
using System.Collections.Generic;

namespace Tasks
{
	/// <summary>
	/// Task parallel class to run tasks in parallel
	/// </summary>
	public class TaskParallel : Task
	{
		private readonly List<ITask> _tasks;
		/// <summary>
		/// Constructor for task parallel
		/// </summary>
		/// <param name="tasks"></param>
		public TaskParallel(IEnumerable<ITask> tasks)
		{
			// Tracks children that are still running. The group starts the same tasks it tracks,
			// so a lazy sequence is enumerated once.
			_tasks = new List<ITask>(tasks);
			_enumerator = GetEnumerator(_tasks.ToArray());
		}
		/// <summary>
		/// Constructor for task parallel
		/// </summary>
		/// <param name="tasks"></param>
		public TaskParallel(params ITask[] tasks) : this((IEnumerable<ITask>)tasks)
		{
		}
		/// <summary>
		/// Main enumerator to execute TaskParallel
		/// </summary>
		/// <param name="tasks"></param>
		/// <returns></returns>
		private IEnumerator GetEnumerator(IEnumerable<ITask> tasks)
		{
			// Nothing starts at construction; children are launched on this task's second step.
			yield return null;
			foreach (var t in tasks)
			{
				// Handlers are attached before RunTask so a child finishing during the call is not
				// missed.
				t.Aborted += Task_Aborted;
				t.Complete += Task_Complete;
				Scheduler.RunTask(t as Task);
			}
			// Ends once every child has completed or aborted; with no children it ends right after
			// launching none.
			while (_tasks.Count > 0)
				yield return null;
		}

		/// <summary>
		/// Both handlers are detached, so each child is removed from _tasks only once.
		/// </summary>
		private void Task_Complete(ITask task)
		{
			task.Aborted -= Task_Aborted;
			task.Complete -= Task_Complete;
			_tasks.Remove(task);
		}

		private void Task_Aborted(ITask task)
		{
			task.Aborted -= Task_Aborted;
			task.Complete -= Task_Complete;
			_tasks.Remove(task);
		}
	}
}

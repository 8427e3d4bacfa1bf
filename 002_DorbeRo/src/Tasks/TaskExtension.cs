/*
 * Installs two links for TaskScheduler: as ITaskScheduler named "taskScheduler", and by its own
 * type.
 */
using Context;

namespace Tasks
{
	public class TaskExtension : IExtension
	{
		public void Extend(IContext context)
		{
			context.Install(new Link<TaskScheduler, ITaskScheduler>("taskScheduler"));
			context.Install(new Link<TaskScheduler>());
		}
	}
}

namespace Tasks
{
	/// <summary>
	/// Created until the first step, Executing while it runs, then Completed or, after Abort,
	/// AbortRequested and Aborted. The board's tasks (Match2.Tasks) name Executing Running.
	/// </summary>
	public enum TaskState
	{
		Created,
		Executing,
		AbortRequested,
		Aborted,
		Completed,
		Running = Executing
	}

	/// <summary>
	/// The thread a task runs on: the main (tick) thread or a background thread.
	/// </summary>
	public enum TaskThreadExecute
	{
		Main,
		Background
	}
}

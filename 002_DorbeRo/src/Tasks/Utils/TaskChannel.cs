namespace Tasks.Utils
{
	/// <summary>
	/// Log channel of the task scheduler.
	/// </summary>
	public enum TaskChannel
	{
		Task
	}
}

namespace Match2.Tasks
{
    /// <summary>
    /// Created until the first step, Running while it runs, then Completed or, after Abort,
    /// AbortRequested and Aborted.
    /// </summary>
    public enum TaskState
    {
        Created,
        Running,
        AbortRequested,
        Aborted,
        Completed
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

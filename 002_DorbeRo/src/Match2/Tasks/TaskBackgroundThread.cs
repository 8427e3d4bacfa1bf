namespace Match2.Tasks
{
    /// <summary>
    /// Only the type matters: yielding it moves the task to a background thread.
    /// </summary>
    public class TaskBackgroundThread : TaskBreak
    {
        /// <summary>
        /// Break the task. Continue task execute in background thread.
        /// </summary>
        public TaskBackgroundThread()
        {
        }
    }
}

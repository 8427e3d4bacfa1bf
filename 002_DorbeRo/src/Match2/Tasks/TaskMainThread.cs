namespace Match2.Tasks
{
    /// <summary>
    /// Only the type matters: yielding it moves the task to the main thread.
    /// </summary>
    public class TaskMainThread : TaskBreak
    {
        /// <summary>
        /// Break the task. Continue task execute in main thread.
        /// </summary>
        public TaskMainThread()
        {
        }
    }
}

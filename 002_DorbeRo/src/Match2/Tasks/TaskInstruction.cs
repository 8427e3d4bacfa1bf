namespace Match2.Tasks
{
    /// <summary>
    /// The board's task instructions derive from the framework's.
    /// </summary>
    public class TaskInstruction : global::Tasks.TaskInstruction
    {
    }
}

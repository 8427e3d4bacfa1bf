namespace Match2.Tasks
{
    /// <summary>
    /// The board's tasks name the framework's linked queue under their own namespace.
    /// </summary>
    public class LinkedQueue<T> : global::Tasks.LinkedQueue<T>
    {
    }
}

using System;

namespace Match2.Tasks
{
    /// <summary>
    /// A task the board's scheduler runs; Complete fires when its enumerator ends, Aborted when it
    /// is aborted.
    /// </summary>
    public interface ITask
    {
        event Action<ITask> Complete;
        event Action<ITask> Aborted;
        TaskState State { get; }
        void Abort();
    }

    public interface ITask<T> : ITask
    {
        new event Action<ITask<T>> Complete;
        T Result { get; set; }
    }
}

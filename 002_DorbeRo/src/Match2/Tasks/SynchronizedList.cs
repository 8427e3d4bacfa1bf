using System.Collections.Generic;

namespace Match2.Tasks
{
    /// <summary>
    /// The board's tasks name the framework's synchronized list under their own namespace.
    /// </summary>
    public class SynchronizedList<T> : global::Tasks.SynchronizedList<T>
    {
        public SynchronizedList(List<T> list) : base(list)
        {
        }
    }
}

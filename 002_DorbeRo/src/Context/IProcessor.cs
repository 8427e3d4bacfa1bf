/*
 * Processors initialize, and take Link arrays in Setup and Process.
 */
using System.Collections;

namespace Context
{
    public interface IProcessor
    {
        void Initialize();
        void Setup(Link[] links);
        void Process(Link[] links);
    }

    public interface IAsyncProcess
    {
        IEnumerable ProcessAsync(Link[] links);
    }

    /// <summary>
    /// Priority values: Low is -1, Normal is 0 and High is 1.
    /// </summary>
    public enum LinkProcessPriority
    {
        Low = -1,
        Normal = 0,
        High = 1
    }
}

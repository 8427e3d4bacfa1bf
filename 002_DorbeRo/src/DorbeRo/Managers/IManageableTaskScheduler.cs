/*
 * Task scheduler that can also run a given task immediately, returning a Task.
 */
using System.Threading.Tasks;

namespace DorbeRo.Managers
{
    public interface IManageableTaskScheduler : Tasks.ITaskScheduler
    {
        Tasks.Task ExecuteImmediately(Tasks.Task task);
    }
}

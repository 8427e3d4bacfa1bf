/*
 * Static relay for daily-task progress: TaskProgressChange passes a DailyTaskTypeEvent into the
 * shared OneListener, which invokes the handlers added through OnTaskProgressChange.
 */
using System;

namespace Match2
{
    public static class Match2DailyTasksEvents
    {
        private static readonly OneListener<DailyTaskTypeEvent> _onTaskProgressChange = new OneListener<DailyTaskTypeEvent>();

        public static event Action<DailyTaskTypeEvent> OnTaskProgressChange
        {
            add { _onTaskProgressChange.Add(value); }
            remove { _onTaskProgressChange.Remove(value); }
        }

        public static void TaskProgressChange(DailyTaskTypeEvent type)
        {
            _onTaskProgressChange.SafeInvoke(type);
        }
    }
}

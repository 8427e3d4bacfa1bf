/*
 * Event contract: introduced, available and active flags, an activity request, and win, lose and
 * introduction reports.
 */
namespace DorbeRo.Managers
{
    public interface IEventManager
    {
        bool IsIntroduced { get; }
        bool IsAvailable { get; }
        bool IsActive { get; }
        void RequestActivity();
        void ReportWin();
        void ReportLose();
        void ReportIntroduce();
    }
}

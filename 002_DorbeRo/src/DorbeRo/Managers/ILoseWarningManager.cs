/*
 * Supplies what a lose warning needs: availability, resource id, data object, locale category and
 * a progress-loss flag.
 */
namespace DorbeRo.Managers
{
    public interface ILoseWarningManager
    {
        bool IsLoseWarningAvailable { get; }
        string LoseWarningResourceId { get; }
        object LoseWarningData { get; }
        LocalesCategory LocalesCategory { get; }
        bool IsPreventProgressLose { get; }
    }
}

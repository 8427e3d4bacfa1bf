/*
 * Event contract adding an expiry timestamp, a pending reward flag, ticket counts per cup as
 * pairs, and an introduced report.
 */
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface ITopScoresManager : IEventManager, IHUDIconPresentedManager, ILoseWarningManager, ISavableManager
    {
        long ExpireTimeStamp { get; }
        bool IsPendingReward { get; }
        List<KeyValuePair<TopScoresCup, int>> TicketsForCups { get; }
        void ReportIntroduced(bool value);
    }
}

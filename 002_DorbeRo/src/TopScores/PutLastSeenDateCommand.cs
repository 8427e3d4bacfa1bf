/*
 * Saves the current UTC time as the last-seen date, which UtilizeOverdueRewardsCommand adds the
 * overdue period to.
 */
using System;

namespace TopScores
{
    public class PutLastSeenDateCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Repository.PutLastSeenDate(DateTime.UtcNow);
        }
    }
}

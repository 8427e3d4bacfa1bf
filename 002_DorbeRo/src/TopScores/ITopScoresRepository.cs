/*
 * Data access contract for the top scores feature. Members come in two shapes: getters and a few
 * Put methods that return or store directly, and methods that pass their outcome to an Action
 * whose first argument is a bool, followed by any payload. GetExpireDate's callback carries both a
 * long and a DateTime, and PutTickets takes the event id plus a ticket count.
 */
using System;
using System.Collections.Generic;

namespace TopScores {
    public interface ITopScoresRepository
    {
        void Init();
        void DeInit();

        void GetEventRewards( Action<bool, List<EventReward>> callback );
        void PutEventRewards( List<EventReward> rewardStates, Action<bool> callback );
        void GetExpireDate( Action<bool, long, DateTime> callback );
        void PutTickets( long eventId, int ticketsCount, Action<bool> callback );
        void GetLeague( long eventId, Action<bool, League> callback );
        DateTime GetUserActivationTime();
        void PutUserActivationTime( DateTime dt );
        int GetPlayerLevel();
        int GetRequiredLevel();
        string GetPlayerName();
        void PutPlayerName( string name, Action<bool> callback );
        void GetTutorial( Action<bool, Tutorials> callback );
        void PutTutorial( Tutorials state, Action<bool> callback );
        List<Reward> GetRewards();
        List<Cup> GetCups();
        int GetMaxRewardedPosition();
        string GetPlayerId();
        DateTime GetLastSeenDate();
        void PutLastSeenDate( DateTime date );

        TimeSpan GetRewardOverdueTime();
    }
}

/*
 * Top scores state as getter-only properties, each wrapped in an Observable or
 * ObservableCollection. The interface only hands out these wrappers, and whoever implements it
 * decides when their contents change. Times are DateTime values and the event id is a long.
 */
using System;

namespace TopScores {
    public interface ITopScoresModel
    {
        Observable<bool> IsEventInitialized { get; }
        Observable<bool> IsEventAvailable { get; }
        Observable<bool> IsRewardsAvailable { get; }
        Observable<long> EventId { get; }
        Observable<string> PlayerId { get; }
        Observable<string> PlayerName { get; }
        Observable<int> PlayerLevel { get; }
        Observable<League> League { get; }
        Observable<Player> Player { get; }
        Observable<DateTime> EventExpirationTime { get; }
        Observable<DateTime> UserActivationTime { get; }
        ObservableCollection<Reward> Rewards { get; }
        ObservableCollection<Cup> Cups { get; }
        Observable<Tutorials> Tutorial { get; }
        Observable<int> RequiredLevel { get; }
        Observable<int> MaxRewardedPosition { get; }
        ObservableCollection<EventReward> EventRewards { get; }
    }
}

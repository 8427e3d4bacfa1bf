/*
 * Reward contract exposing its id and count as Observable integers.
 */
using TopScores;

namespace DorbeRo.RewardDrop
{
    public interface IReward
    {
        Observable<int> Id { get; }
        Observable<int> Count { get; }
    }
}

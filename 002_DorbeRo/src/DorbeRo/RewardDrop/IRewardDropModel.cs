/*
 * Model contract exposing its rewards as an ObservableCollection of Reward.
 */
using TopScores;

namespace DorbeRo.RewardDrop
{
    public interface IRewardDropModel
    {
        ObservableCollection<Reward> Rewards { get; }
    }
}

/*
 * Holds an observable list of reward items, which starts empty rather than null.
 */
using TopScores;

public class RewardDropModel : IRewardDropModel
{
    public RewardDropModel()
    {
        Rewards = new ObservableCollection<RewardItem>();
    }

    public ObservableCollection<RewardItem> Rewards
    {
        get;
        set;
    }
}

using TopScores;

namespace DorbeRo.RewardDrop
{
    /// <summary>
    /// One reward to drop: an item id and its count.
    /// </summary>
    public class Reward : IReward
    {
        public Reward(int id, int count)
        {
            Id = new Observable<int>(id);
            Count = new Observable<int>(count);
        }

        public Observable<int> Id { get; private set; }
        public Observable<int> Count { get; private set; }
    }
}

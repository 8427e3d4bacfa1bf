/*
 * Replaces the model's reward collection with the item list from a reward drop event.
 */
using Events;

public class RewardDropCommand : AbstractRewardDropCommand
{
    public override void Execute(object args = null)
    {
        RewardDropEvent e = args as RewardDropEvent;
        // A null argument or one of another type is ignored.
        if (e == null)
            return;

        Model.Rewards.Collection = e.DropItems;
    }
}

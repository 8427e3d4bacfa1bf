/*
 * Removes the reward items carried by a RewardsDroppedEvent from the model's reward collection,
 * and ignores any other argument.
 */
using System.Linq;

namespace Events
{
	
	public class RewardsDroppedCommand : AbstractRewardDropCommand
	{	
		public override void Execute(object args = null)
		{
			RewardsDroppedEvent data = args as RewardsDroppedEvent;
			if (data == null)
			{
				return;
			}

			Model.Rewards.Collection = Model.Rewards.Collection.Except(data.Items);
		}

	}
	
}

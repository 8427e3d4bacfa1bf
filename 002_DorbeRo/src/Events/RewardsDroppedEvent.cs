/*
 * Event carrying the reward items whose drop animation has finished, raised by RewardDropView.
 */
using System.Collections.Generic;

namespace Events
{
	
	public class RewardsDroppedEvent : EventBus.Event 
	{
		public List<RewardItem> Items { get; private set; }
			
		public RewardsDroppedEvent(List<RewardItem> items)
		{
			Items = items;
		}
		
	}

}

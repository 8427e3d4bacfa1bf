/*
 * Event type for the event bus that carries the reward items from a drop.
 */
using System.Collections.Generic;
using static EventBus;

namespace Events
{
    public class RewardDropEvent : EventBus.Event
    {
        public List<RewardItem> DropItems {get; private set;}

        public RewardDropEvent(List<RewardItem> dropItems)
        {
            // Keeps the caller's list reference rather than a copy.
            DropItems = dropItems;
        }
    }
}

/*
 * Event with no data; TopScoresManager answers it with ReceiveRewardCommand.
 */
using Events;

namespace TopScores
{
	public class TopScoresCollectRewardEvent : EventBus.Event
	{
	}
}

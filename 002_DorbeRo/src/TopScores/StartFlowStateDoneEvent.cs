/*
 * Event saying which start-flow step finished and whether it was force-closed; its private setters
 * fix both values at construction.
 */
using Events;

namespace TopScores
{
	public class StartFlowStateDoneEvent : EventBus.Event
	{
		public StartFlowStates State { get; private set; }
		public bool IsForceClosed { get; private set; }

		public StartFlowStateDoneEvent(StartFlowStates state, bool isForceClosed)
		{
			State = state;
			IsForceClosed = isForceClosed;
		}
	}
}

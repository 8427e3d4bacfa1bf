/*
 * Records for one event id whether its reward has been dispatched; both values are held in
 * Observable wrappers.
 */
namespace TopScores
{
	public class EventRewardState
	{
		public EventRewardState()
		{
			EventId = new Observable<long>();
			IsRewardDispatched = new Observable<bool>();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so both Observables exist before their
		/// values are set.
		/// </summary>
		public EventRewardState(long eventId, bool isRewardDispatched) : this()
		{
			EventId.Value = eventId;
			IsRewardDispatched.Value = isRewardDispatched;
		}

		public Observable<long> EventId { get; private set; }
		public Observable<bool> IsRewardDispatched { get; private set; }
	}
}

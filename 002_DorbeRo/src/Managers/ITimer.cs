using System;

namespace Managers
{
	/// <summary>
	/// Timer events: TICK and POST_TICK each frame, ONE_SECOND_TICK once a second.
	/// </summary>
	public interface ITimer
	{
		event Action TICK;
		event Action POST_TICK;
		event Action ONE_SECOND_TICK;
	}
}

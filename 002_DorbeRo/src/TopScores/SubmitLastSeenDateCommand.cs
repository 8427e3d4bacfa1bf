using System;

namespace TopScores
{
	/// <summary>
	/// Saves the current UTC time as the player's last-seen date.
	/// </summary>
	public class SubmitLastSeenDateCommand : AbstractTopScoresCommand
	{
		public override void Execute(object args = null)
		{
			Repository.SetLastSeenDate(DateTime.UtcNow);
		}
	}
}

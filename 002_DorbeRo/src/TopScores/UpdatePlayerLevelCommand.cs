/*
 * Sets the model's player level to the repository level plus one, so 4 becomes 5.
 */
namespace TopScores
{
	public class UpdatePlayerLevelCommand : AbstractTopScoresCommand
	{
		public override void Execute(object args = null)
		{
			Model.PlayerLevel.Value = Repository.GetPlayerLevel() + 1;
		}
	}
}

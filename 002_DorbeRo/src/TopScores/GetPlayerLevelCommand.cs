/*
 * Stores the repository's player level plus one, so a stored 4 becomes level 5.
 */
namespace TopScores
{
    public class GetPlayerLevelCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Model.PlayerLevel.Value = Repository.GetPlayerLevel() + 1;
        }
    }
}

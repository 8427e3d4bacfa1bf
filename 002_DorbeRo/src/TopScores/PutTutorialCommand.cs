/*
 * Saves the model's current tutorial step and ignores the result.
 */
using Events;

namespace TopScores
{
    public class PutTutorialCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Repository.PutTutorial(Model.Tutorial.Value, (success) => {});
        }
    }
}

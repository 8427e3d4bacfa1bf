/*
 * Loads the saved tutorial step into the model. On failure it only raises the change event, so
 * InitCommand's chain continues.
 */
namespace TopScores
{
    public class UpdateTutorialCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Repository.GetTutorial((success, tutorial) =>
            {
                if (success)
                {
                    Model.Tutorial.Value = tutorial;
                }
                else
                {
                    Model.Tutorial.RaiseOnChanged();
                }
            });
        }
    }
}

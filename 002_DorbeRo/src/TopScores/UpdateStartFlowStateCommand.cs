/*
 * Copies the stored start-flow state from the repository into the model through a callback.
 */
namespace TopScores
{
	public class UpdateStartFlowStateCommand : AbstractTopScoresCommand
	{
		public override void Execute(object args = null)
		{
			Repository.GetStartFlowState(state => Model.StartFlowState.Value = state);
		}
	}
}

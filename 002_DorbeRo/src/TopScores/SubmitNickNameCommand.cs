/*
 * Saves a changed nickname in Base64 through the repository; the callback stores the decoded name
 * in player progress and the encoded name in the model.
 */
namespace TopScores
{
	public class SubmitNickNameCommand : AbstractTopScoresCommand
	{
		public override void Execute(object args = null)
		{
			var evnt = args as NickNameChangedEvent;
			if (evnt == null)
			{
				Logger.E(LogTags.Basic, "Cannot cast args to event : " + typeof(NickNameChangedEvent).Name);
				return;
			}
			string base64Name = TopScoresUtils.ToBase64(evnt.Name);
			// The model and progress change in the callback, whatever success reports.
			Repository.SetPlayerName(base64Name, success =>
			{
				PlayerProgressManager.Instance.progress.nickName = TopScoresUtils.FromBase64(base64Name);
				Model.PlayerName.Value = base64Name;
			});
		}
	}
}

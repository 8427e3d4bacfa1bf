/*
 * Takes a nickname from a NickNameChangedEvent, substitutes a random Player_ name when it is
 * empty, and saves it Base64-encoded.
 */
namespace TopScores
{
    public class PutNickNameCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            var nickNameEvent = args as NickNameChangedEvent;
            
            if (nickNameEvent == null)
            {
                CustomDebugLogger.DebugLogger.E($"[PutNickNameCommand] Cannot cast args to event : {typeof(NickNameChangedEvent).Name}");
                return;
            }

            var nickName = nickNameEvent.Name;
            
            if (string.IsNullOrEmpty(nickName))
            {
                // A null or empty name gets a generated one, with 1 and 999 passed as the
                // generator's bounds.
                nickName = ExtensionMethods.StringExtensions.GenerateRandomNickName("Player_", 1, 999);
            }
            
            var base64Name = TopScoresUtils.ToBase64(nickName);
            Repository.PutPlayerName(base64Name, (success) =>
            {
                // Local progress keeps the decoded text while the model keeps the Base64 form. The
                // callback ignores the success flag.
                PlayerProgressManager.Instance.progress.nickName = TopScoresUtils.FromBase64(base64Name);
                Model.PlayerName.Value = base64Name;
            });
        }
    }
}

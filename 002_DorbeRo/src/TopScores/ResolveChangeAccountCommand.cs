/*
 * On an account change it reinitializes the TopScores model and remembers the previous player.
 * Once InitCommand sets IsEventInitialized, it resets the tutorial to Initial if the user logged
 * out. Then, if the new account has no current player, it posts the previous player's tickets to
 * the current event.
 */
namespace TopScores
{
    public class ResolveChangeAccountCommand : AbstractTopScoresCommand
    {
        /// <summary>
        /// These fields carry state from Execute into the callback, and a second account change
        /// before reinitialization finishes overwrites them.
        /// </summary>
        private Player _cachedPlayer;
        private bool _isLoggedIn;

        public override void Execute(object args = null)
        {
            var typedEvent = args as AccountChangedEvent;
            if (typedEvent == null)
            {
                CustomDebugLogger.DebugLogger.D("[ResolveChangeAccountCommand] cannot cast event type to account changed event");
                return;
            }

            // Cleared first, so InitCommand's later true is a change that reaches
            // OnModelReloadedCallback.
            Model.IsEventInitialized.Value = false;
            
            // Captured before the reinitialization replaces Model.Player.
            _cachedPlayer = Model.Player.Value;
            _isLoggedIn = typedEvent.IsLoggedIn;

            Model.IsEventInitialized.OnChangedEvent += OnModelReloadedCallback;
            EventBus.Raise(new InitEvent());
        }
        
        private void OnModelReloadedCallback(bool isEventInitialized)
        {
            Model.IsEventInitialized.OnChangedEvent -= OnModelReloadedCallback;
            if (_isLoggedIn == false)
            {
                Model.Tutorial.Value = Tutorials.Initial;
                Repository.PutTutorial(Model.Tutorial.Value, 
                    success => 
                    {
                        SendAccumulatedTicketsToNewAccount();
                    });
            }
            else
            {
                SendAccumulatedTicketsToNewAccount();
            }
        }
        
        private void SendAccumulatedTicketsToNewAccount()
        {
            // send tickets for new account from cached one, that was made in anonymous mode
            // for case when Model.Player == null
            if (Model.Player.Value == null && _cachedPlayer != null)
            {
                Repository.PutTickets(Model.EventId.Value, _cachedPlayer.Tickets.Value, (success) =>
                {
                    EventBus.Raise(new GetLeaguesEvent());
                });
            }
        }
    }
}

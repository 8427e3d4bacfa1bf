/*
 * Popup state reporting ConnectionError, one of two targets allowed through during
 * ConflictProgress.
 */
namespace TelreVex.MagicBakery
{

    public class ConnectionErrorState : BaseState
    {
        public ConnectionErrorState() : base()
        {
        }
        override public StateType type { get { return StateType.ConnectionError; } }
    }
}

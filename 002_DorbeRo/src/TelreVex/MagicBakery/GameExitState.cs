/*
 * Popup state reporting StateType.GameExit; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class GameExitState : BaseState
    {
        public GameExitState() : base()
        {
        }
        override public StateType type { get { return StateType.GameExit; } }
        
    }
}

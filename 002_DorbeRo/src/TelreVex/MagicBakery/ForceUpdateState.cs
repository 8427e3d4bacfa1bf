/*
 * Popup state reporting StateType.ForceUpdate; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class ForceUpdateState : BaseState
    {
        public ForceUpdateState() : base()
        {
        }
        override public StateType type { get { return StateType.ForceUpdate; } }

        
    }
}

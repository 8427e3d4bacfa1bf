/*
 * Popup state reporting StateType.Information; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class InformationState : BaseState
    {
        public InformationState() : base()
        {
        }
        override public StateType type { get { return StateType.Information; } }        
    }
}

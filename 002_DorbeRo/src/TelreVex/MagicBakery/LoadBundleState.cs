/*
 * Popup state reporting StateType.LoadBundle; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class LoadBundleState : BaseState
    {
        public LoadBundleState() : base()
        {
        }
        override public StateType type { get { return StateType.LoadBundle; } }
    }
}

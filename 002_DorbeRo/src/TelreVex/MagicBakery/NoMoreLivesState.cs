/*
 * Popup state reporting StateType.NoMoreLives; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class NoMoreLivesState : BaseState
    {
        public NoMoreLivesState() : base()
        {
        }
        override public StateType type { get { return StateType.NoMoreLives; } }
    }
}

/*
 * Popup state reporting StateType.BuyBooster; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class BuyBoosterState : BaseState
    {
        public BuyBoosterState() : base()
        {
        }
        override public StateType type { get { return StateType.BuyBooster; } }
    }
}

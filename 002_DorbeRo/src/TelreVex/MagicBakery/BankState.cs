/*
 * Popup state reporting StateType.Bank, with all behaviour inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class BankState : BaseState
    {
        public BankState() : base()
        {
        }
        override public StateType type { get { return StateType.Bank; } }
        
    }
}

/*
 * Popup state reporting StateType.ClanSystem; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class ClanSystemState : BaseState
    {
        public ClanSystemState() : base()
        {
        }
        override public StateType type { get { return StateType.ClanSystem; } }

        
    }
}

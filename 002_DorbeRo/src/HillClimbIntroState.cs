/*
 * Popup state reporting StateType.HillClimbIntro, with all behaviour inherited from BaseState.
 */
using TelreVex.MagicBakery;

public class HillClimbIntroState : BaseState
{
    public HillClimbIntroState() : base()
    {
    }
    override public StateType type { get { return StateType.HillClimbIntro; } }        
}

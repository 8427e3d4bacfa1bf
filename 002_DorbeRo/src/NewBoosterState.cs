/*
 * Popup state reporting StateType.NewBooster, with all behaviour inherited from BaseState.
 */
using TelreVex.MagicBakery;

public class NewBoosterState : BaseState
{
    public NewBoosterState() : base()
    {
    }
    override public StateType type { get { return StateType.NewBooster; } }
}

/*
 * Popup state reporting StateType.QuickTip, with all behaviour inherited from BaseState.
 */
using TelreVex.MagicBakery;

public class QuickTipState : BaseState
{
    public QuickTipState() : base()
    {
    }
    override public StateType type { get { return StateType.QuickTip; } }
}

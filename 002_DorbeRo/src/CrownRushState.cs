/*
 * Popup state that reports StateType.CrownRush and otherwise behaves exactly as BaseState.
 */
using TelreVex.MagicBakery;

public class CrownRushState : BaseState
{
    override public StateType type { get { return StateType.CrownRush; } }
}

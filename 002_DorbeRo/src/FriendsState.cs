/*
 * Popup state reporting StateType.Friends, with all behaviour inherited from BaseState.
 */
using TelreVex.MagicBakery;

public class FriendsState : BaseState
{
    public FriendsState() : base() { }
    override public StateType type { get { return StateType.Friends; } }
}

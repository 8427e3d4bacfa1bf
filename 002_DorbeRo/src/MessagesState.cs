/*
 * Popup state reporting StateType.Messages, with all behaviour inherited from BaseState.
 */
using TelreVex.MagicBakery;

public class MessagesState : BaseState
{
    public MessagesState() : base() { }
    override public StateType type { get { return StateType.Messages; } }
}

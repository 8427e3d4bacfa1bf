/*
 * Popup state reporting ConflictProgress, the state during which StateManager queues most other
 * changes.
 */
namespace TelreVex.MagicBakery
{

    public class ConflictState : BaseState
    {
        public ConflictState() : base()
        {
        }
        override public StateType type { get { return StateType.ConflictProgress; } }
    }
}

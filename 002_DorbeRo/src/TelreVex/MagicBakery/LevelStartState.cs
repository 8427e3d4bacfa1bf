/*
 * Popup state reporting StateType.LevelStart; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class LevelStartState : BaseState
    {
        public LevelStartState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelStart; } }
    }
}

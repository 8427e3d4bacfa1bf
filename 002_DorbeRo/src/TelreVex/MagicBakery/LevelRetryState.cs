/*
 * Popup state reporting StateType.LevelRetry; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class LevelRetryState : BaseState
    {
        public LevelRetryState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelRetry; } }
    }
}

/*
 * Popup state reporting StateType.LevelPrelose; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class LevelPreloseState : BaseState
    {
        public LevelPreloseState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelPrelose; } }
        
    }
}

/*
 * Popup state reporting StateType.LevelComplete; every other behaviour is inherited from
 * BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class LevelCompleteState : BaseState
    {
        public LevelCompleteState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelComplete; } }        
    }
}

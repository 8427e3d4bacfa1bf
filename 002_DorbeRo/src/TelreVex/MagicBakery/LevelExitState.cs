/*
 * Level exit popup state that is skipped during the tutorial's first levels.
 */
namespace TelreVex.MagicBakery
{
    public class LevelExitState : BaseState
    {
        public LevelExitState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelExit; } }

        public override void Load()
        {
            // In those levels the popup is never loaded; the state is reset to none instead.
            if (MatchManager.Instance.isFirstLevelsOfTutorial)
            {
                StateManager.Instance.ChangeState(StateType.none);
            }
            else
            {
                base.Load();
            }
        }
        
    }
}

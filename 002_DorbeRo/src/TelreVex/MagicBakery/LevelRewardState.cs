/*
 * Popup state reporting StateType.LevelReward; every other behaviour is inherited from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class LevelRewardState : BaseState
    {
        public LevelRewardState() : base()
        {
        }

        override public StateType type { get { return StateType.LevelReward; } }
    }
}

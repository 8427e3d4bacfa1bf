/*
 * Popup state reporting StateType.ForceUpdateReward; every other behaviour is inherited from
 * BaseState unchanged.
 */
namespace TelreVex.MagicBakery
{

    public class ForceUpdateRewardState : BaseState
    {
        public ForceUpdateRewardState() : base()
        {
        }
        override public StateType type { get { return StateType.ForceUpdateReward; } }

        
    }
}

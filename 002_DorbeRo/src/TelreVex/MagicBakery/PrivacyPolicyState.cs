/*
 * Popup state reporting StateType.PrivacyPolicy; every other behaviour is inherited from
 * BaseState.
 */
namespace TelreVex.MagicBakery
{
    public class PrivacyPolicyState : BaseState
    {
        public PrivacyPolicyState() : base()
        {
        }
        override public StateType type { get { return StateType.PrivacyPolicy; } }        
    }
}

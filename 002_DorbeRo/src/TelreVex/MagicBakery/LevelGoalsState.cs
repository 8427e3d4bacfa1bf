/*
 * Level goals popup state that shows its popup while the shared Fade image blocks raycasts.
 */
namespace TelreVex.MagicBakery
{
    public class LevelGoalsState : BaseState
    {
        public LevelGoalsState() : base()
        {
        }
        override public StateType type { get { return StateType.LevelGoals; } }

        public override void Load()
        {
            behaviourPopUp.Show();
            StateManager.Instance.Fade.raycastTarget = true;
        }

        public override void Unload(bool playCloseSound = true)
        {
            // The playCloseSound argument is not used: the popup always hides silently, after Fade
            // stops blocking raycasts.
            StateManager.Instance.Fade.raycastTarget = false;
            behaviourPopUp.NeedPlayCloseSound = false;
            behaviourPopUp.Hide();
        }
    }
}

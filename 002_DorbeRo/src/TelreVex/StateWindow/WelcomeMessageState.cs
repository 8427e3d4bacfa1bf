/*
 * Represents the welcome message screen as a state. Load turns on raycast blocking on the shared
 * fade before showing the pop-up, and the parameterless Unload hides it and then turns the
 * blocking off.
 */
namespace TelreVex.StateWindow
{
    public class WelcomeMessageState : TelreVex.MagicBakery.BaseState
    {
        public override TelreVex.MagicBakery.StateType type
        {
            get { return TelreVex.MagicBakery.StateType.WelcomeMessage; }
        }

        public override void Load()
        {
            TelreVex.MagicBakery.StateManager.Instance.Fade.raycastTarget = true;
            behaviourPopUp.Show();
        }

        public void Unload()
        {
            behaviourPopUp.Hide();
            TelreVex.MagicBakery.StateManager.Instance.Fade.raycastTarget = false;
        }
    }
}

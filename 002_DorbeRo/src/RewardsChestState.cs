/// <summary>
/// Represents the rewards chest screen as a state: Load blocks input through the shared fade and
/// shows the pop-up, and Unload reverses both steps.
/// </summary>
public class RewardsChestState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type 
    { 
        get { return TelreVex.MagicBakery.StateType.RewardsChest; } 
    }

    public override void Load()
    {
        TelreVex.MagicBakery.StateManager.Instance.Fade.raycastTarget = true;
        behaviourPopUp.Show();
    }

    public override void Unload(bool playCloseSound = true)
    {
        behaviourPopUp.Hide();
        TelreVex.MagicBakery.StateManager.Instance.Fade.raycastTarget = false;
    }
}

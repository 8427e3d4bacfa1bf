/// <summary>
/// Declares the top scores standing state, which only reports its state type.
/// </summary>
public class TopScoresStandingState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.TopScoresStanding; }
    }
}

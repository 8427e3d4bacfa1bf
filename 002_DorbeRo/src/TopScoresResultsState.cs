/// <summary>
/// Declares the top scores results state, which only reports its state type.
/// </summary>
public class TopScoresResultsState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.TopScoresResults; }
    }
}

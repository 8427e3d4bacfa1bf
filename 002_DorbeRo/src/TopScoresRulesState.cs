/// <summary>
/// Declares the top scores rules state, which only reports its state type.
/// </summary>
public class TopScoresRulesState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.TopScoresRules; }
    }
}

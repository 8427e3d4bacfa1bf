/// <summary>
/// Declares the top scores intro state, which only reports its state type.
/// </summary>
public class TopScoresIntroState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.TopScoresIntro; }
    }
}

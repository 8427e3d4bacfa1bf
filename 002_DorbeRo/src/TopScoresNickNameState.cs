/// <summary>
/// Declares the top scores nickname state, which only reports its state type.
/// </summary>
public class TopScoresNickNameState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.TopScoresNickName; }
    }
}

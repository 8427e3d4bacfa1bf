/// <summary>
/// Declares the wheel of fortune state, which only reports its state type.
/// </summary>
public class WheelOfFortuneState : TelreVex.MagicBakery.BaseState
{
    public override TelreVex.MagicBakery.StateType type
    {
        get { return TelreVex.MagicBakery.StateType.WheelOfFortune; }
    }
}

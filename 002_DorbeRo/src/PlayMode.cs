/// <summary>
/// Play modes. None is last (value 2), so default(PlayMode) is Standard, not None.
/// </summary>
public enum PlayMode
{
    Standard,
    HillClimb,
    None
}

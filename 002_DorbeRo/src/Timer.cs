/// <summary>
/// Timer display formats. defaultTimer (0) is the default.
/// </summary>
public enum Timer
{
    defaultTimer,
    onlyOneType,
    HH_MM_SS
}

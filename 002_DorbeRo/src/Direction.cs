/// <summary>
/// Flight direction of a rocket.
/// </summary>
public enum Direction
{
    Horizontal,
    Vertical,
    LeftToRight,
    RightToLeft
}

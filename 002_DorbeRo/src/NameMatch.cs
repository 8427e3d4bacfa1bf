/// <summary>
/// Name of the match a tap made on the board; none is another name of None.
/// </summary>
public enum NameMatch
{
    None,
    none = None,
    Cube,
    LineBomb,
    TwoLineBomb,
    RadialBomb,
    BigRadialBomb,
    LineAndRadialBomb,
    ColorBomb,
    BigColorBomb,
    ColorAndLineBomb,
    ColorAndRadialBomb
}

/// <summary>
/// Name of the match a tap made on the board; none is another name of None. A plain group (Cube) is
/// no named match: the obstacle match systems, which skip named matches, hit the obstacles next to it.
/// </summary>
public enum NameMatch
{
    None,
    none = None,
    Cube = None,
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

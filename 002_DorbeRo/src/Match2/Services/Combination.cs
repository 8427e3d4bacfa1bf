namespace Match2.Services
{
    /// <summary>
    /// Power-ups merged by one tap, as FindMergeCombination names them.
    /// </summary>
    public enum Combination
    {
        None,
        BigRadialBomb,
        TwoRocket,
        RadialBombLineRocket,
        BigColorCompass,
        ColorCompassLineBomb,
        ColorCompassRadialBomb,
        CrossFireworksAbility
    }
}

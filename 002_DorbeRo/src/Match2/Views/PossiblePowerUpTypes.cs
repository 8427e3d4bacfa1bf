namespace Match2.Views
{
    /// <summary>
    /// Power-up that a super cell may turn into.
    /// </summary>
    public enum PossiblePowerUpTypes
    {
        None,
        Line,
        Range,
        Color
    }
}

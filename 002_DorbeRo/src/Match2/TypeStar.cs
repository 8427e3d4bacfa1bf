namespace Match2
{
    /// <summary>
    /// The star category a destroyed piece rewards.
    /// </summary>
    public enum TypeStar
    {
        RegularElement,
        Rocket,
        Bomb,
        ColorCompas,
        DropElement
    }
}

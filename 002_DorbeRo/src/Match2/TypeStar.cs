namespace Match2
{
    /// <summary>
    /// The star category a destroyed piece rewards; its value is the points it adds to the level's score.
    /// </summary>
    public enum TypeStar
    {
        RegularElement = 1,
        Rocket,
        Bomb,
        ColorCompas,
        DropElement
    }
}

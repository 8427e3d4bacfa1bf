namespace Match2.Data
{
    /// <summary>
    /// What a level's colour condition counts: moves made, goals left or cubes removed.
    /// </summary>
    public enum ColorConditions
    {
        none,
        Moves,
        Goals,
        Cubes
    }
}

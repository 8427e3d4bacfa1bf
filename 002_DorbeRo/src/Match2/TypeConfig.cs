namespace Match2
{
    /// <summary>
    /// Which path configuration a loader reads. The board's loaders ask for Match2, which is the
    /// default configuration (the path providers configure Default only).
    /// </summary>
    public enum TypeConfig
    {
        Default,
        Match2 = Default
    }
}

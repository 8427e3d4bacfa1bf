namespace Match2
{
    /// <summary>
    /// Which path configuration a loader reads.
    /// </summary>
    public enum TypeConfig
    {
        Default,
        Match2
    }
}

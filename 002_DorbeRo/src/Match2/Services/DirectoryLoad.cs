namespace Match2.Services
{
    /// <summary>
    /// Where a file is read from.
    /// </summary>
    public enum DirectoryLoad
    {
        Resources,
        StreamingAssets
    }
}

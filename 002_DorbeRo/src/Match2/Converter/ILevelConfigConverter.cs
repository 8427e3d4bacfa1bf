namespace Match2.Converter
{
    /// <summary>
    /// Turns a level file of the old format into the board's level config JSON.
    /// </summary>
    public interface ILevelConfigConverter
    {
        string Convert(string oldConfigJson);
    }
}

namespace Match2.Services
{
    /// <summary>
    /// The level config the board plays, loaded by the level loader.
    /// </summary>
    public interface ILevelConfigService
    {
    }
}

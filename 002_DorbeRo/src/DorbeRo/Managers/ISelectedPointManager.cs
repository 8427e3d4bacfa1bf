namespace DorbeRo.Managers
{
    /// <summary>
    /// Opens the start window of the map point the player selects.
    /// </summary>
    public interface ISelectedPointManager
    {
    }
}

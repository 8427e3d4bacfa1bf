/*
 * Info point states: Closed (0, the default), Opened, Passed.
 */
namespace Traveling.Managers.Map
{
    public enum MapInfoPointStates
    {
        Closed,
        Opened,
        Passed
    }
}

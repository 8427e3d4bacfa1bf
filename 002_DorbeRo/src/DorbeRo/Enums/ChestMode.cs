/*
 * Chest states numbered 0 to 2: closed, opened, empty.
 */
namespace DorbeRo.Enums
{
    public enum ChestMode
    {
        Closed,
        Opened,
        Empty,
    }
}

/*
 * Level point states; unlike info points, these include Failed as value 3.
 */
namespace Traveling.Managers.Map
{
    public enum MapPointStates
    {
        Closed,
        Opened,
        Passed,
        Failed
    }
}

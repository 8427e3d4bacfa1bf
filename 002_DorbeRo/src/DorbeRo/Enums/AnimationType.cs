/*
 * Three animation phases, numbered 0 to 2: Show, Dispatch, Hide.
 */
namespace DorbeRo.Enums
{
    public enum AnimationType
    {
        Show,
        Dispatch,
        Hide
    }
}

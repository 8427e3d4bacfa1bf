/*
 * Game events sent to observers. none = 0 is the default.
 */
namespace TelreVex.Match
{
    public enum EventGame
    {
        none = 0,
        start,
        fillField,
        enable,
        step,
        endMoves,
        complete,
        moves,
        goals
    }
}

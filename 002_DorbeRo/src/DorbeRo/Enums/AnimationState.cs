/*
 * Marks an animation as having either started or ended.
 */
namespace DorbeRo.Enums
{
    public enum AnimationState
    {
        Started,
        Ended
    }
}

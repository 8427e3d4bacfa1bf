/*
 * Two implicitly numbered background behaviours, so BACK is zero and the default.
 */
namespace Base.Managers
{
    public enum WindowBackgroundActionType
    {
        BACK,
        WITHOUT_ACTION
    }
}

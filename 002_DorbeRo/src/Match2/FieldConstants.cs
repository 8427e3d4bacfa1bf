/*
 * Holds one integer constant, MOVE_TIP_MIN_NEIGHBORS_COUNT, equal to 1.
 */
namespace Match2
{
    public class FieldConstants
    {
        public const int MOVE_TIP_MIN_NEIGHBORS_COUNT = 1;
    }
}

/*
 * Gathers thirteen string constants. Each value is the PascalCase form of its constant's name, so
 * callers share one spelling of each item animation name instead of repeating literals.
 */
namespace Match2
{
    public class ItemAnimationsConstants
    {
        public const string IDLE = "Idle";
        public const string TO_MERGE = "ToMerge";
        public const string MOVE_TIP = "MoveTip";
        public const string WRONG_TAP = "WrongTap";
        public const string DESTROY = "Destroy";
        public const string LANDING = "Landing";
        public const string RESIST = "Resist";
        public const string MAGNET_EFFECT = "MagnetEffect";
        public const string BORN = "Born";
        public const string BORN_ON_START = "BornOnStart";
        public const string COLLECT = "Collect";
        public const string ACTIVATE = "Activate";
        public const string FLY = "Fly";
    }
}

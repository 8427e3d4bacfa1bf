/*
 * Groups string constants naming ability animations, so all callers use the same spelling of each
 * name.
 */
namespace Match2
{
    public class AbilityAnimationConstants
    {
        public const string Fly = "Fly";
        public const string Active = "Active";
        public const string Destroy = "Destroy";
        public const string Charge = "Charge";
        public const string Idle = "Idle";
        /// <summary>
        /// The rocket-maker constants hold the shorter values ActiveLeft and ActiveRight.
        /// </summary>
        public const string RocketMakerActiveLeft = "ActiveLeft";
        public const string RocketMakerActiveRight = "ActiveRight";
    }
}

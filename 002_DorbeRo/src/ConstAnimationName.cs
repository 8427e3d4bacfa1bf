/// <summary>
/// Holds string identifiers, mostly animation and state names, so each literal is written in one
/// place. Code comparing these strings sees the value, not the constant name. For example,
/// CHOOSE_ROCKET holds "RoketSelected" and CHOOSE_COMPASS holds "CompassSelected". Renaming a
/// constant leaves behaviour unchanged, but editing a value changes which name is matched.
/// </summary>
public static class ConstAnimationName
{
    public const string IDLE = "Idle";
    public const string SPAWN = "Spawn";
    public const string APPEAR = "Appear";
    public const string APPEAR_UP = "AppearUp";
    public const string APPEAR_DOWN = "AppearDown";
    public const string APPEAR_LEFT = "AppearLeft";
    public const string APPEAR_RIGHT = "AppearRight";
    public const string DROP = "Drop";
    public const string WRONG_TAP = "WrongTap";
    public const string TAP = "Tap";
    public const string DESTROY = "Destroy";
    public const string COLOR_BOMB_SHAKE = "ColorBombShake";
    public const string IN = "In";
    public const string OUT = "Out";
    /// <summary>
    /// SERVER and DEVICE sit in the same table as the animation names and follow the same
    /// exact-string rule.
    /// </summary>
    public const string SERVER = "Server";
    public const string DEVICE = "Device";
    public const string CANCEL = "Cancel";
    public const string CHOOSE_COMPASS = "CompassSelected";
    public const string CHOOSE_ROCKET = "RoketSelected";
    public const string CHOOSE_BOMB = "BombSelected";
    public const string CHOISE = "Choise";
    public const string JUMP = "Jump";
    public const string LANDING = "Landing";
    public const string FLY = "Fly";
    public const string SHOW = "Show";
    public const string HIDE = "Hide";
    public const string ATTRACT_ATTENTION = "AttractAttention";
}

/*
 * Members start at 1, so a default PopupAnimation value of 0 matches no member.
 */
namespace Base.Managers
{
	public enum PopupAnimation
	{
		FOR_BIG_POPUP   = 1,
		FOR_MINI_POPUP  = 2,
		FOR_CHAT        = 3
	}
}

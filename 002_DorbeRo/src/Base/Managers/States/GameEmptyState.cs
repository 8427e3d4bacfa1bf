/*
 * State action with no behavior of its own beyond ActionBase.
 */
using MVC.Managers;

namespace Base.Managers.States
{
	public sealed class GameEmptyState : ActionBase
	{
	}
}

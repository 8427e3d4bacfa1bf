using MVC;

namespace Base.Managers
{
	/// <summary>
	/// A state of the game's flow; GameStateManager runs the action mapped to it.
	/// </summary>
	public class GameState : State
	{
		public GameState(string name, int value, object arg = null) : base(name, value)
		{
			Arg = arg;
		}

		public object Arg { get; protected set; }
	}
}

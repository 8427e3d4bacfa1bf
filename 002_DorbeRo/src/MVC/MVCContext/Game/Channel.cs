namespace MVC.MVCContext.Game
{
	/// <summary>
	/// Log channels of the framework's game modules.
	/// </summary>
	public enum Channel
	{
		Audio,
		Error,
		Initialization
	}
}

using System;

namespace MVC.Applications
{
	/// <summary>
	/// The application's life: start, pause and resume, focus, quit.
	/// </summary>
	public interface IApplication
	{
		event Action PAUSE;
		event Action RESUME;
		event Action START;
		event Action QUIT;
		event Action<bool> FOCUS;
	}
}

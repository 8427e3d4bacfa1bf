/*
 * Abstract base for data handed to a window as it opens.
 */
namespace Base.Managers
{
	public abstract class WindowData
	{
		public bool CloseAsBack = false;
		public bool DisableBack = false;
	}
}

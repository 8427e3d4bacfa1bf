/*
 * Debug console contract: send text or all logs, toggle blocking, set quality, show the net log,
 * open and close.
 */
namespace Base.UI.Debug
{
    public interface IConsoleSelector
	{
		void Send(string message);
		void SendAllLogs(string v);
		void SetIgnoreBlocking(bool value);
		void SetQuality(int value);
		void ShowLogNet();
	    void Open();
	    void Close();
	}
}

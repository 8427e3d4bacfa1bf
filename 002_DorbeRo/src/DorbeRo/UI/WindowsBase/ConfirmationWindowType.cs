/*
 * Lists six confirmation window kinds; NoInternetConnection is 0 and the default.
 */
namespace DorbeRo.UI.WindowsBase
{
	public enum ConfirmationWindowType
	{
		NoInternetConnection,
		Success,
		Failed,
		Waiting,
		ForceUpdate,
		ForceUpdateReward
	}
}

/*
 * Lists the analytics targets; Default is 0, so it is also the type's default value.
 */
namespace DorbeRo.Managers.Analytics
{
	public enum AnalyticsType
	{
		Default,
		AppsFlyer,
		Facebook
	}
}

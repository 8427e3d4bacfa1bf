/*
 * Ad error results; ErrorNone is zero and the default.
 */
namespace GuruTraffSDK
{
	public enum AdError
	{
		ErrorNone,
		ErrorNoAds,
		ErrorNoFreeDiskSpace
	}
}

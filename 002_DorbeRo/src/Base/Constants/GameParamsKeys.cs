/*
 * Constant keys for the Windows, Android and iOS error-sending game parameters, each equal to its
 * own name.
 */
namespace Base.Constants
{
    public class GameParamsKeys
    {
        public const string SEND_ERROR_TO_SERVICE_WINDOWS = "SEND_ERROR_TO_SERVICE_WINDOWS";
        public const string SEND_ERROR_TO_SERVICE_ANDROID = "SEND_ERROR_TO_SERVICE_ANDROID";
        public const string SEND_ERROR_TO_SERVICE_IOS = "SEND_ERROR_TO_SERVICE_IOS";
    }
}

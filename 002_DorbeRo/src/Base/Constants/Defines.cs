/*
 * Holds static release-stage and mode flags, from which GetReleaseStageName picks the first one
 * that is set.
 */
namespace Base.Constants
{
    public class Defines
    {
        #region Public Static Fields

        public static bool DEBUG_MODE;

        public static bool OFFLINE_MODE = false;

        public static bool SANDBOX;

        public static bool PREDPROD;

        public static bool PRODUCTION = true;

        #endregion

        #region Public Methods

        /// <summary>
        /// Flags are checked in the order SANDBOX, PREDPROD, PRODUCTION; with the defaults this
        /// returns "PRODUCTION", and it returns "Unknown" only when all three are false.
        /// </summary>
        public static string GetReleaseStageName()
        {
            if (SANDBOX) return "SANDBOX";
            if (PREDPROD) return "PREDPROD";
            if (PRODUCTION) return "PRODUCTION";
            return "Unknown";
        }

        #endregion
    }
}

/*
 * One A/B constant, kept as a reassignable static field rather than a const.
 */
namespace DorbeRo.Constants
{
    public class ABConstants
    {
        public static string BASIC = "Basic";
    }
}

/*
 * Renders analytics parameter objects as one text block that starts with a newline and then
 * appends each typed map in a fixed order: string, double, long.
 */
using System.Text;
using BackOfficeSDK;

namespace DefaultNamespace
{
    public static class AnalyticsParamsExtensions
    {
        public static string ConvertToString(this CustomParams customParams)
        {
            var builder = new StringBuilder();
            builder.Append("\n");
            builder.Append(customParams.StringMap());
            builder.Append(customParams.DoubleMap());
            builder.Append(customParams.LongMap());
            return builder.ToString();
        }

        /// <summary>
        /// Uses the same layout as the CustomParams overload and appends the int map last.
        /// </summary>
        public static string ConvertToString(this DevToDevCustomParams customParams)
        {
            var builder = new StringBuilder();
            builder.Append("\n");
            builder.Append(customParams.StringMap());
            builder.Append(customParams.DoubleMap());
            builder.Append(customParams.LongMap());
            builder.Append(customParams.IntMap());
            return builder.ToString();
        }
    }
}

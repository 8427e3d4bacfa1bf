/*
 * Renders analytics custom parameter objects as one string: a leading newline, then the string,
 * double and long maps appended in that order, each in the text StringBuilder.Append(object) gives
 * it.
 */
using System.Text;

using BackOfficeSDK;

public static class AnalyticsParamsExtensions
{
    public static string ConvertToString(this CustomParams customParams)
    {
        StringBuilder paramsBuilder = new StringBuilder();
        paramsBuilder.Append("\n");
        paramsBuilder.Append(customParams.StringMap());
        paramsBuilder.Append(customParams.DoubleMap());
        paramsBuilder.Append(customParams.LongMap());

        return paramsBuilder.ToString();
    }

    public static string ConvertToString(this DevToDevCustomParams customParams)
    {
        StringBuilder paramsBuilder = new StringBuilder();
        paramsBuilder.Append("\n");
        paramsBuilder.Append(customParams.StringMap());
        paramsBuilder.Append(customParams.DoubleMap());
        paramsBuilder.Append(customParams.LongMap());
        // Only the DevToDev variant has an int map, and it is appended last, after the long map.
        paramsBuilder.Append(customParams.IntMap());

        return paramsBuilder.ToString();
    }
}

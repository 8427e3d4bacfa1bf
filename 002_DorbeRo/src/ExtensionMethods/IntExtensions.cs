using System.Globalization;

namespace ExtensionMethods
{
    /// <summary>
    /// Content Extensions for <see cref="int"/>.
    /// </summary>
    public static class IntExtensions
    {
        /// <summary>
        /// Short count text: 950 stays "950", 1500 is "1.5K", 2000000 is "2M".
        /// </summary>
        public static string ToShortCountFormat(this int value)
        {
            if (value >= 1000000)
                return (value / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
            if (value >= 1000)
                return (value / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}

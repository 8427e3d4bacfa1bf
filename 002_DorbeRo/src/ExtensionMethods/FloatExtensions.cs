using System;

namespace ExtensionMethods
{
    /// <summary>
    /// Content Extensions for <see cref="float"/>.
    /// </summary>
    public static class FloatExtensions
    {
        /// <summary>
        /// Returns if values are equal (with float tolerance).
        /// </summary>
        /// <param name="val">Orig float value.</param>
        /// <param name="other">Compared float value.</param>
        public static bool IsEqual(this float val, float other)
        {
            // The difference must be strictly below the tolerance from GameManager settings, so
            // GameManager must already exist. With a tolerance of 0.001, 1.0 and 1.0005 count as
            // equal.
            return Math.Abs(val - other) < GameManager.Instance.settings.FloatTolerance;
        }
    }
}

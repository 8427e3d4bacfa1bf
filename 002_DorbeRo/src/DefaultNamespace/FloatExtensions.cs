/*
 * Treats two floats as equal when they differ by less than 0.00001.
 */
using System;

namespace DefaultNamespace
{
    public static class FloatExtensions
    {
        public static bool IsEqual(this float val, float other)
        {
            return Math.Abs(val - other) < 1E-05f;
        }
    }
}

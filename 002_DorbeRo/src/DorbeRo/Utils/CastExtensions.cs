/*
 * Casts with as, and when the result is null throws InvalidCastException naming both types instead
 * of returning null.
 */
using System;

namespace DorbeRo.Utils
{
    public static class CastExtensions
    {
        public static T CastTo<T>(this object target) where T : class
        {
            var casted = target as T;
            if (casted == null)
            {
                throw new InvalidCastException($"Cannot cast {target.GetType()} to {typeof(T)}");
            }
            return casted;
        }
    }
}

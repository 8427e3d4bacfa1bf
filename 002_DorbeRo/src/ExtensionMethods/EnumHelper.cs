/*
 * Tests, sets and clears flag bits on a generic enum by converting values to integers, combining
 * them with bitwise operators and converting back. A non-enum T logs a Unity warning and leaves
 * the value unchanged, and for HasFlag returns false.
 */
using System;
using UnityEngine;

namespace ExtensionMethods
{
    public static class EnumHelper
    {
        private static bool CheckIsEnum<T>()
        {
            bool isEnum = typeof(T).IsEnum;

            if (!isEnum)
            {
                Debug.LogWarning($"{typeof(T)} isn't enum");
            }

            return isEnum;
        }

        public static bool HasFlag<T>(T value, T flag) where T : struct
        {
            if (!CheckIsEnum<T>()) return false;

            // Convert.ToInt32 throws OverflowException for an enum whose underlying value falls
            // outside the int range, e.g. a long-backed flag above Int32.MaxValue.
            long lValue = Convert.ToInt32(value);
            long lFlag = Convert.ToInt32(flag);
            // True if any bit of flag is set, not all of them: value 0101 and flag 0110 share
            // 0100, giving true; a zero flag always gives false.
            return (lValue & lFlag) != 0;
        }

        public static void SetFlag<T>(ref T value, T flags) where T : struct
        {
            SetFlag(ref value, flags, true);
        }

        public static void ClearFlag<T>(ref T value, T flags) where T : struct
        {
            SetFlag(ref value, flags, false);
        }

        private static void SetFlag<T>(ref T value, T flags, bool on) where T : struct
        {
            if (!CheckIsEnum<T>()) return;

            long lValue = Convert.ToInt32(value);
            long lFlag = Convert.ToInt32(flags);

            if (on)
                lValue |= lFlag;
            else
                lValue &= (~lFlag);

            // Enum.ToObject rebuilds the enum from the combined bits and writes it back through
            // the ref parameter.
            value = (T) Enum.ToObject(typeof(T), lValue);
        }
    }
}

/*
 * Helpers for listing an enum's values, counting them with a per-type cache, and parsing a value
 * into an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MVC.Unity
{
    public class EnumUtils
    {
        // simple chaching
        private static readonly Dictionary<Type, Int32> EnumCount = new Dictionary<Type, Int32>();

        public static Int32 GetCount<T>()
        {
            Int32 count = 0;
            Type type = typeof(T);

            // A non-enum type returns 0 and is never cached; an enum is counted once, and later
            // calls read the dictionary.
            if (type.IsEnum && !EnumCount.TryGetValue(type, out count))
            {
                count = Enum.GetValues(type).Length;
                EnumCount.Add(type, count);
            }
            return count;
        }

        public static TEnum[] GetValues<TEnum>()
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();
        }

        public static TEnum Parse<TEnum>(Object value)
        {
            // Goes through ToString, so a name or a numeric string both parse; a null value or an
            // unknown name throws.
            return (TEnum)Enum.Parse(typeof(TEnum), value.ToString());
        }
    }
}

/*
 * Small enum helpers: cached member counts, typed value arrays, and parsing from any value's
 * ToString text.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Match2.Utilities
{
    public class EnumUtils
    {
        static private readonly Dictionary<Type, int> EnumCount = new Dictionary<Type, int>();


        static public int GetCount<T>()
        {
            int count = 0;
            var type = typeof(T);
            // Counts are cached per type in a static dictionary; a non-enum T returns 0 and
            // nothing is cached.
            if (type.IsEnum && !EnumCount.TryGetValue(type, out count))
            {
                count = Enum.GetValues(type).Length;
                EnumCount.Add(type, count);
            }
            return count;
        }

        static public TEnum[] GetValues<TEnum>()
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();
        }

        static public TEnum Parse<TEnum>(object value)
        {
            // Parsing goes through ToString, so a name string or a boxed enum both work; a null
            // value throws on the ToString call.
            return (TEnum) Enum.Parse(typeof(TEnum), value.ToString());
        }
    }
}

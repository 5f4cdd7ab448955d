/*
 * Extension methods treat enums as int bit masks to add, clear and test flags, and copy flags
 * between enum types through a list of pairs built on those three.
 */
using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    public static class TaltaLorEnumFlags
    {
        public static TEnum ExtAdd<TEnum>(this TEnum value, TEnum flag) where TEnum : Enum
        {
            // Values must fit in an int, or Convert.ToInt32 throws OverflowException.
            int v = Convert.ToInt32(value);
            int f = Convert.ToInt32(flag);
            return (TEnum)Enum.ToObject(typeof(TEnum), v | f);
        }

        public static TEnum ExtRemove<TEnum>(this TEnum value, TEnum flag) where TEnum : Enum
        {
            int v = Convert.ToInt32(value);
            int f = Convert.ToInt32(flag);
            return (TEnum)Enum.ToObject(typeof(TEnum), v & ~f);
        }

        public static bool ExtContains<TEnum>(this TEnum value, TEnum flag) where TEnum : Enum
        {
            int v = Convert.ToInt32(value);
            int f = Convert.ToInt32(flag);
            // A zero flag counts as absent; with v=0b101, f=0b100 is contained but f=0b110 is not.
            return f != 0 && (v & f) == f;
        }

        public static TDestination ExtMap<TSource, TDestination>(this TSource source,
            TDestination destination, IReadOnlyList<(TSource, TDestination)> map)
            where TSource : Enum
            where TDestination : Enum
        {
            // Each pair sets or clears its destination flag; unmapped flags stay, and a later pair
            // wins on a repeated destination flag.
            foreach ((TSource sourceFlag, TDestination destFlag) in map)
            {
                if (source.ExtContains(sourceFlag))
                    destination = destination.ExtAdd(destFlag);
                else
                    destination = destination.ExtRemove(destFlag);
            }
            return destination;
        }
    }
}

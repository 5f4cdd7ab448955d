using System;
using System.Collections.Generic;
using System.Linq;

namespace Solbetor.Core
{
    /// <summary>
    /// The distinct values of an enum, in ascending order, read once per type. Next and Prev
    /// wrap around: after the last value comes the first.
    /// </summary>
    public static class TaltaLorEnumCycle<T> where T : Enum
    {
        /// <summary>
        /// Aliases (two names with one value) appear once, so stepping never stalls on them.
        /// </summary>
        public static IReadOnlyList<T> Values { get; } = Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToArray();

        public static T ValueOf(int index)
        {
            return Values[index];
        }

        /// <summary>
        /// A value that is not among Values steps to the first value.
        /// </summary>
        public static T Next(T value)
        {
            return Step(value, 1);
        }

        public static T Prev(T value)
        {
            return Step(value, -1);
        }

        private static T Step(T value, int step)
        {
            int count = Values.Count;
            if (count == 0)
                return value;

            int index = value.ExtIndexOf();
            if (index < 0)
                return Values[0];

            return Values[(index + step + count) % count];
        }
    }
}

using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    public static class TaltaLorEnum
    {
        /// <summary>
        /// Position of the value in TaltaLorEnumCycle&lt;T&gt;.Values, or -1 when the value has no
        /// name in the enum.
        /// </summary>
        public static int ExtIndexOf<T>(this T value) where T : Enum
        {
            IReadOnlyList<T> values = TaltaLorEnumCycle<T>.Values;
            for (int i = 0; i < values.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(values[i], value))
                    return i;
            }
            return -1;
        }
    }
}

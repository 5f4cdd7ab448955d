// Stand-in engine internals (not a Unity API): the format and provider the math types' ToString use when given none.
using System;
using System.Globalization;

namespace UnityEngine
{
    internal static class MathFormat
    {
        internal static void Defaults(ref string format, ref IFormatProvider formatProvider, string defaultFormat)
        {
            if (string.IsNullOrEmpty(format)) format = defaultFormat;
            formatProvider ??= CultureInfo.InvariantCulture.NumberFormat;
        }
    }
}

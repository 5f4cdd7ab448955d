/*
 * Converts between colors and names using the TaltaLorColorNames.Colors table.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorColorConverter
    {
        /// <summary>
        /// Linear search that returns the first entry whose four channels, alpha included, each
        /// differ by less than 0.01. Table order decides between close matches, and no match
        /// returns "Unknown".
        /// </summary>
        public static string ColorToName(Color color)
        {
            foreach (var pair in TaltaLorColorNames.Colors)
            {
                if (Approximately(pair.Value, color))
                {
                    return pair.Key;
                }
            }

            return "Unknown";
        }

        /// <summary>
        /// Names not in the table give Color.clear.
        /// </summary>
        public static Color NameToColor(string name)
        {
            if (TaltaLorColorNames.Colors.TryGetValue(name, out var color))
            {
                return color;
            }

            return Color.clear;
        }

        private static bool Approximately(Color a, Color b, float tolerance = 0.01f)
        {
            return Mathf.Abs(a.r - b.r) < tolerance &&
                   Mathf.Abs(a.g - b.g) < tolerance &&
                   Mathf.Abs(a.b - b.b) < tolerance &&
                   Mathf.Abs(a.a - b.a) < tolerance;
        }
    }
}

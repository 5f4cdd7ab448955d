/*
 * Moves up to chargeVolume units from one counter to another, limited by what from holds and the
 * free room in to. Returns whether anything moved.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorIntHelper
    {
        public static bool IntMove(ref int from, int fromMax, ref int to, int toMax, int chargeVolume)
        {
            int chargeStart = Mathf.Min(chargeVolume, from);
            int freeSpace = toMax - to;
            // Example: from 5, chargeVolume 10, to 8 of a max of 10. The move is min(5, 2) = 2,
            // leaving from at 3 and to at 10.
            int move = Mathf.Min(chargeStart, freeSpace);

            if (move <= 0)
                return false;

            from -= move;
            to += move;

            from = Mathf.Clamp(from, 0, fromMax);
            to = Mathf.Clamp(to, 0, toMax);

            return true;
        }
    }
}

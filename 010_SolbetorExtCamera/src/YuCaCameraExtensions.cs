/*
 * Wraps an angle plus an offset into the range from -180 inclusive to 180 exclusive.
 */
using UnityEngine;

namespace Solbetor.ExtCamera
{
    public static class YuCaCameraExtensions
    {
        public static float ExtNormalizeAngle(this float current, float delta)
        {
            // Example: 170 plus 20 gives Repeat(370, 360) = 10, and 10 minus 180 gives -170.
            return Mathf.Repeat(current + delta + 180f, 360f) - 180f;
        }
    }
}

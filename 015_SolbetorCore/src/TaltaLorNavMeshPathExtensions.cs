/*
 * Draws a navigation path as debug lines between consecutive corners for the given duration, from
 * either a NavMeshPath or a raw corner array.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Solbetor.Core
{
    public static class TaltaLorNavMeshPathExtensions
    {
        // ---------------------------
        // DrawPath
        // ---------------------------
        public static void ExtDrawLines(this NavMeshPath path, Color color, float duration, int startIndex = 0)
        {
            if (path == null)
                return;
            
            Vector3[] corners = path.corners;

            // Fewer than two corners give no segment to draw.
            if (corners == null || corners.Length < 2)
                return;

            // Clamping to Length - 2 keeps at least the last segment: with 5 corners, a startIndex
            // of 10 becomes 3 and only corners 3 to 4 are drawn.
            startIndex = Mathf.Clamp(startIndex, 0, corners.Length - 2);

            for (int i = startIndex; i < corners.Length - 1; i++)
            {
                Debug.DrawLine(corners[i], corners[i + 1], color, duration);
            }
        }

        public static void ExtDrawLines(this Vector3[] corners, Color color, float duration, int startIndex = 0)
        {
            if (corners == null || corners.Length < 2)
                return;

            startIndex = Mathf.Clamp(startIndex, 0, corners.Length - 2);

            for (int i = startIndex; i < corners.Length - 1; i++)
            {
                Debug.DrawLine(corners[i], corners[i + 1], color, duration);
            }
        }
    }
}

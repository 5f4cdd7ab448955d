/*
 * Draws circle outlines by stepping around a unit circle in the XY plane, then scaling, rotating
 * and offsetting each point. The DrawCircleUp overloads rotate 90° about X so the circle lies flat
 * in the XZ plane. They default to blue and a duration of 0.
 */
using UnityEngine;
namespace Solbetor.Core
{
    public static class TaltaLorDebugHelper
    {
        public static void DrawCircleUp(Vector3 position, float radius, int segments = 32, bool withStart = false)
        {
            DrawCircleUp(position, radius, Color.blue, segments, withStart);
        }
        public static void DrawCircleUp(Vector3 position, float radius, Color color, int segments = 32, bool withStart = false)
        {
            DrawCircle(position, Quaternion.Euler(90, 0, 0), radius, segments, color, 0, withStart);
        }
        public static void DrawCircle(Vector3 position, Quaternion rotation, float radius, int segments, Color color, float duration, bool withStart = false)
        {
            // A zero or negative radius or segment count draws nothing.
            if (radius <= 0.0f || segments <= 0)
            {
                return;
            }

            // With 32 segments each step is 11.25°, converted here to radians.
            float angle = 360.0f / segments;
            angle *= Mathf.Deg2Rad;

            Vector3 posA = Vector3.zero;
            Vector3 posB = Vector3.zero;

            for (int i = 0; i < segments; ++i)
            {
                posA.x = Mathf.Cos(angle * i);
                posA.y = Mathf.Sin(angle * i);
                posA.z = 0.0f;
                // On the last segment, i+1 gives 360°, which meets the first point and closes the
                // circle.
                posB.x = Mathf.Cos(angle * (i + 1));
                posB.y = Mathf.Sin(angle * (i + 1));
                posB.z = 0.0f;
                posA *= radius;
                posB *= radius;
                posA = rotation * posA;
                posB = rotation * posB;
                posA += position;
                posB += position;

                Debug.DrawLine(posA, posB, color, duration);

                // withStart also draws a spoke from the centre to the end of each segment.
                if (withStart)
                {
                    Debug.DrawLine(position, posB, color, duration);
                }
            }
        }
    }
}

/*
 * Draws wireframe spheres, hemispheres and capsules with Debug.DrawLine, using one static table of
 * sine and cosine values for evenly spaced angles. Each public method first calls EnsureCache with
 * its segment count. The table is rebuilt only when that count differs from the last one, so
 * alternating counts rebuild it on every call. DrawCapsule draws a plain sphere when the capsule
 * is too short. Otherwise it draws side lines and two rings, then calls DrawHemisphere for each
 * end cap.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorCustomDrawHelper
    {
        static float[] sin;
        static float[] cos;
        /// <summary>
        /// -1 never equals a segment count passed in, so the first call always builds the table.
        /// </summary>
        static int cachedSegments = -1;
        private static void EnsureCache(int segments)
        {
            if (cachedSegments == segments) return;
            cachedSegments = segments;
            sin = new float[segments];
            cos = new float[segments];

            // With 16 segments the step is π/8 (22.5°). Entry i holds angle i times the step, so
            // the table covers one full turn and does not repeat 0.
            float angleDelta = 2 * Mathf.PI / segments;
            for (int i = 0; i < segments; i++)
            {
                float angle = angleDelta * i;
                sin[i] = Mathf.Sin(angle);
                cos[i] = Mathf.Cos(angle);
            }
        }

        public static void DrawCapsule(Vector3 pointMin, Vector3 pointMax, float radius, Color color, float duration = 0, int segments = 16)
        {
            EnsureCache(segments);
            Vector3 normal = (pointMax - pointMin).normalized;
            // When the endpoints are no more than a diameter apart, the cap centres would meet or
            // cross. A single sphere at pointMin is drawn instead.
            if (Vector3.Distance(pointMin, pointMax) <= (radius * 2))
            {
                DrawSphere(pointMin, radius, color, duration, segments);
                return;
            }

            // Builds two unit axes perpendicular to the capsule axis. If the axis is nearly
            // parallel to world forward, the cross product is close to zero, so world right is
            // used instead.
            Vector3 forward = Vector3.Cross(normal, Vector3.forward);
            if (forward.sqrMagnitude < 0.001f) forward = Vector3.Cross(normal, Vector3.right);
            forward.Normalize();
            Vector3 right = Vector3.Cross(forward, normal);

            // Cap centres sit one radius inward from each endpoint, so the rounded ends reach
            // exactly pointMin and pointMax.
            Vector3 top = pointMax - (normal * radius);
            Vector3 bottom = (pointMin + normal * radius);

            Debug.DrawLine(top + forward * radius, bottom + forward * radius, color, duration);
            Debug.DrawLine(top - forward * radius, bottom - forward * radius, color, duration);
            Debug.DrawLine(top + right * radius, bottom + right * radius, color, duration);
            Debug.DrawLine(top - right * radius, bottom - right * radius, color, duration);

            for (int i = 0; i < segments; i++)
            {
                // Wraps the last index back to 0 so each ring closes.
                int next = (i + 1) % segments;
                Vector3 dir = cos[i] * forward + sin[i] * right;
                Vector3 nextDir = cos[next] * forward + sin[next] * right;

                Vector3 pA1 = top + dir * radius;
                Vector3 pA2 = top + nextDir * radius;
                Vector3 pB1 = bottom + dir * radius;
                Vector3 pB2 = bottom + nextDir * radius;

                Debug.DrawLine(pA1, pA2, color, duration);
                Debug.DrawLine(pB1, pB2, color, duration);
                Debug.DrawLine(pA1, pB1, color, duration);
            }

            DrawHemisphere(top, normal, forward, right, radius, color, duration, segments);
            DrawHemisphere(bottom, -normal, forward, right, radius, color, duration, segments);
        }

        /// <summary>
        /// Draws a dome over center toward up as rings of latitude, with stacks equal to half the
        /// segment count. Each ring at angle phi has radius cos(phi)·radius and height
        /// sin(phi)·radius. With 16 segments there are 8 stacks, and phi goes from 0 in π/16 steps.
        /// </summary>
        public static void DrawHemisphere(Vector3 center, Vector3 up, Vector3 right, Vector3 forward, float radius, Color color, float duration, int segments = 16)
        {
            EnsureCache(segments);
            int stacks = segments / 2;

            for (int i = 0; i < stacks; i++)
            {
                float phi1 = ((float)i / stacks) * Mathf.PI * 0.5f;
                float phi2 = ((float)(i + 1) / stacks) * Mathf.PI * 0.5f;

                float r1 = Mathf.Cos(phi1) * radius;
                float r2 = Mathf.Cos(phi2) * radius;
                float h1 = Mathf.Sin(phi1) * radius;
                float h2 = Mathf.Sin(phi2) * radius;

                Vector3 c1 = up * h1;
                Vector3 c2 = up * h2;

                for (int j = 0; j < segments; j++)
                {
                    int next = (j + 1) % segments;
                    Vector3 dir1 = (cos[j]) * right + (sin[j]) * forward;
                    Vector3 dir2 = (cos[next]) * right + (sin[next]) * forward;

                    Vector3 p1 = center + c1 + dir1 * r1;
                    Vector3 p2 = center + c1 + dir2 * r1;
                    Vector3 p3 = center + c2 + dir1 * r2;

                    Debug.DrawLine(p1, p2, color, duration);
                    // Joins each ring point to the same direction on the next ring. The last ring,
                    // at phi π/2, has radius near 0, so these lines meet at the pole.
                    Debug.DrawLine(p1, p3, color, duration);
                }
            }
        }

        /// <summary>
        /// Draws three circles in the world XY, XZ and YZ planes through center. No rotation is
        /// applied.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius, Color color, float duration, int segments = 16)
        {
            EnsureCache(segments);
            for (int i = 0; i < segments; i++)
            {
                int next = (i + 1) % segments;
                Debug.DrawLine(center + new Vector3(cos[i], sin[i], 0) * radius, center + new Vector3(cos[next], sin[next], 0) * radius, color, duration);
                Debug.DrawLine(center + new Vector3(cos[i], 0, sin[i]) * radius, center + new Vector3(cos[next], 0, sin[next]) * radius, color, duration);
                Debug.DrawLine(center + new Vector3(0, cos[i], sin[i]) * radius, center + new Vector3(0, cos[next], sin[next]) * radius, color, duration);
            }
        }
    }
}

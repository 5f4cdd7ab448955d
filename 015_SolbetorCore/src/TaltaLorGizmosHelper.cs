using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Gizmo drawings: a line with an arrow head, and the yaw and pitch limits of a turret. Each
    /// call restores Gizmos.color afterwards.
    /// </summary>
    public static class TaltaLorGizmosHelper
    {
        private const float ArrowHeadAngle = 20f;
        private const float ArcStepDegrees = 5f;

        /// <summary>
        /// The arrow head sits at the end point and is a quarter of the line long, at most 0.25.
        /// A line of zero length draws nothing.
        /// </summary>
        public static void DrawLineWithArrow(Vector3 from, Vector3 to, Color lineColor, Color arrowColor)
        {
            Vector3 line = to - from;
            float length = line.magnitude;
            if (length <= Mathf.Epsilon)
                return;

            Color previous = Gizmos.color;

            Gizmos.color = lineColor;
            Gizmos.DrawLine(from, to);

            Quaternion look = Quaternion.LookRotation(line / length);
            float headLength = Mathf.Min(0.25f, length * 0.25f);
            Vector3 wingLeft = look * Quaternion.Euler(0f, 180f - ArrowHeadAngle, 0f) * Vector3.forward;
            Vector3 wingRight = look * Quaternion.Euler(0f, 180f + ArrowHeadAngle, 0f) * Vector3.forward;

            Gizmos.color = arrowColor;
            Gizmos.DrawLine(to, to + wingLeft * headLength);
            Gizmos.DrawLine(to, to + wingRight * headLength);

            Gizmos.color = previous;
        }

        /// <summary>
        /// The yaw range around the turret's up axis, measured from its rest direction: the
        /// parent's forward (the turret yaws in its parent's space), or its own forward without a
        /// parent. Left is counter-clockwise seen from above. A line shows the current heading.
        /// </summary>
        public static void DrawHorizontalArcs(Transform turret, Transform cannon, float leftDeg, float rightDeg, float radius)
        {
            Transform rest = turret.parent != null ? turret.parent : turret;
            Vector3 center = turret.position;
            Vector3 axis = rest.up;
            Vector3 forward = rest.forward;

            Color previous = Gizmos.color;

            Gizmos.color = Color.yellow;
            DrawArc(center, axis, forward, -leftDeg, rightDeg, radius);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(center, center + Vector3.ProjectOnPlane(turret.forward, axis).normalized * radius);

            Gizmos.color = previous;
        }

        /// <summary>
        /// The pitch range in the turret's vertical plane, from the cannon's position: up to upDeg
        /// above the turret's forward and downDeg below it. A line shows the cannon's direction.
        /// </summary>
        public static void DrawVerticalArcs(Transform turret, Transform cannon, float upDeg, float downDeg, float radius)
        {
            Vector3 center = cannon.position;

            Color previous = Gizmos.color;

            // A positive angle about the right axis pitches down, so up is the negative side.
            Gizmos.color = Color.cyan;
            DrawArc(center, turret.right, turret.forward, -upDeg, downDeg, radius);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(center, center + cannon.forward * radius);

            Gizmos.color = previous;
        }

        /// <summary>
        /// Arc from fromDeg to toDeg about axis, starting from the forward direction, with lines
        /// from the centre to both ends.
        /// </summary>
        private static void DrawArc(Vector3 center, Vector3 axis, Vector3 forward, float fromDeg, float toDeg, float radius)
        {
            int segments = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(toDeg - fromDeg) / ArcStepDegrees));
            Vector3 previousPoint = center + Quaternion.AngleAxis(fromDeg, axis) * forward * radius;

            Gizmos.DrawLine(center, previousPoint);
            for (int i = 1; i <= segments; i++)
            {
                float angle = Mathf.Lerp(fromDeg, toDeg, (float)i / segments);
                Vector3 point = center + Quaternion.AngleAxis(angle, axis) * forward * radius;
                Gizmos.DrawLine(previousPoint, point);
                previousPoint = point;
            }
            Gizmos.DrawLine(center, previousPoint);
        }
    }
}

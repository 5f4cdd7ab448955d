// Stand-in for UnityEngine.Plane: unit normal and signed distance (points p with dot(normal, p) + distance == 0).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Plane : IFormattable
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = Vector3.Normalize(inNormal);
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        // False with enter = 0 when parallel; false with a negative enter when the plane is behind the ray.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, m_Normal);
            float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }

        public override string ToString() => ToString(null, null);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            MathFormat.Defaults(ref format, ref formatProvider, "F2");
            return "(normal:(" + m_Normal.x.ToString(format, formatProvider) + ", " + m_Normal.y.ToString(format, formatProvider)
                + ", " + m_Normal.z.ToString(format, formatProvider) + "), distance:" + m_Distance.ToString(format, formatProvider) + ")";
        }
    }
}

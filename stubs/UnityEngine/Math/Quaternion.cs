// Stand-in for UnityEngine.Quaternion: exact rotation math (Unity's ZXY Euler order, left-handed, degrees).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Quaternion also has an instance Normalize, Set, SetLookRotation, SetFromToRotation,
    /// ToAngleAxis and an indexer, and its eulerAngles can be set; this stub has none of them, and
    /// its eulerAngles is read-only.
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>, IFormattable
    {
        public const float kEpsilon = 0.000001f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 eulerAngles => ToEulerDegrees(this);

        public Quaternion normalized => Normalize(this);

        public static Quaternion Normalize(Quaternion q)
        {
            float length = (float)Math.Sqrt(Dot(q, q));
            if (length < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        private static bool IsEqualUsingDot(float dot) => dot > 1f - kEpsilon;

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min(Math.Abs(Dot(a, b)), 1f);
            return IsEqualUsingDot(dot) ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float sqrLength = Dot(rotation, rotation);
            if (sqrLength < Mathf.Epsilon)
            {
                return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
            }
            float inv = 1f / sqrLength;
            return new Quaternion(-rotation.x * inv, -rotation.y * inv, -rotation.z * inv, rotation.w * inv);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double ax = axis.x, ay = axis.y, az = axis.z;
            double length = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (length < 1e-6)
            {
                return identity;
            }
            double half = angle * Mathf.Deg2Rad * 0.5;
            double s = Math.Sin(half) / length;
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        // Unity applies Z, then X, then Y: rotation = Ry * Rx * Rz.
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Mathf.Deg2Rad * 0.5;
            double hy = y * Mathf.Deg2Rad * 0.5;
            double hz = z * Mathf.Deg2Rad * 0.5;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        private static Vector3 ToEulerDegrees(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double sqrLength = x * x + y * y + z * z + w * w;
            if (sqrLength < 1e-20)
            {
                return Vector3.zero;
            }
            double scale = 2.0 / sqrLength;

            // Elements of the rotation matrix R = Ry * Rx * Rz.
            double m00 = 1.0 - scale * (y * y + z * z);
            double m02 = scale * (x * z + w * y);
            double m10 = scale * (x * y + w * z);
            double m11 = 1.0 - scale * (x * x + z * z);
            double m12 = scale * (y * z - w * x);
            double m20 = scale * (x * z - w * y);
            double m22 = 1.0 - scale * (x * x + y * y);

            double sinX = Math.Clamp(-m12, -1.0, 1.0);
            double ex, ey, ez;
            if (Math.Abs(sinX) < 0.9999995)
            {
                ex = Math.Asin(sinX);
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            else
            {
                // Gimbal lock: Y and Z turn about the same axis; put it all in Y.
                ex = sinX > 0 ? Math.PI * 0.5 : -Math.PI * 0.5;
                ey = Math.Atan2(-m20, m00);
                ez = 0.0;
            }
            return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
        }

        private static float WrapDegrees(double radians)
        {
            float degrees = (float)(radians * (180.0 / Math.PI));
            degrees %= 360f;
            if (degrees < 0f)
            {
                degrees += 360f;
            }
            if (degrees >= 360f)
            {
                degrees -= 360f;
            }
            return degrees == 0f ? 0f : degrees;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fLength = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fLength < 1e-10)
            {
                // Unity logs "Look rotation viewing vector is zero" and returns identity.
                return identity;
            }
            fx /= fLength;
            fy /= fLength;
            fz /= fLength;

            // right = up x forward
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rLength = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rLength < 1e-6)
            {
                // Up is parallel to forward: turn the forward axis onto the direction.
                return FromToRotation(Vector3.forward, new Vector3((float)fx, (float)fy, (float)fz));
            }
            rx /= rLength;
            ry /= rLength;
            rz /= rLength;

            // up = forward x right
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;

            return FromBasis(rx, ry, rz, ux, uy, uz, fx, fy, fz);
        }

        // Quaternion of the orthonormal matrix whose columns are right, up and forward.
        internal static Quaternion FromBasis(double m00, double m10, double m20, double m01, double m11, double m21, double m02, double m12, double m22)
        {
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            double length = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / length), (float)(qy / length), (float)(qz / length), (float)(qw / length));
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            double ax = fromDirection.x, ay = fromDirection.y, az = fromDirection.z;
            double bx = toDirection.x, by = toDirection.y, bz = toDirection.z;
            double aLength = Math.Sqrt(ax * ax + ay * ay + az * az);
            double bLength = Math.Sqrt(bx * bx + by * by + bz * bz);
            if (aLength < 1e-10 || bLength < 1e-10)
            {
                return identity;
            }
            ax /= aLength;
            ay /= aLength;
            az /= aLength;
            bx /= bLength;
            by /= bLength;
            bz /= bLength;

            double dot = ax * bx + ay * by + az * bz;
            if (dot >= 1.0 - 1e-12)
            {
                return identity;
            }
            if (dot <= -1.0 + 1e-6)
            {
                // Opposite directions: half turn about an axis perpendicular to from, built from
                // the world axis along which from is smallest.
                double absX = Math.Abs(ax), absY = Math.Abs(ay), absZ = Math.Abs(az);
                double ex = 0.0, ey = 0.0, ez = 0.0;
                if (absX < absY)
                {
                    if (absX < absZ) { ex = 1.0; } else { ez = 1.0; }
                }
                else
                {
                    if (absY < absZ) { ey = 1.0; } else { ez = 1.0; }
                }
                double px = ay * ez - az * ey;
                double py = az * ex - ax * ez;
                double pz = ax * ey - ay * ex;
                double pLength = Math.Sqrt(px * px + py * py + pz * pz);
                return new Quaternion((float)(px / pLength), (float)(py / pLength), (float)(pz / pLength), 0f);
            }

            // Half-way quaternion: (from x to, 1 + from . to), normalised.
            double cx = ay * bz - az * by;
            double cy = az * bx - ax * bz;
            double cz = ax * by - ay * bx;
            double cw = 1.0 + dot;
            double length = Math.Sqrt(cx * cx + cy * cy + cz * cz + cw * cw);
            return new Quaternion((float)(cx / length), (float)(cy / length), (float)(cz / length), (float)(cw / length));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            double ax = a.x, ay = a.y, az = a.z, aw = a.w;
            double bx = b.x, by = b.y, bz = b.z, bw = b.w;
            double aLength = Math.Sqrt(ax * ax + ay * ay + az * az + aw * aw);
            double bLength = Math.Sqrt(bx * bx + by * by + bz * bz + bw * bw);
            if (aLength < 1e-20 || bLength < 1e-20)
            {
                return identity;
            }
            ax /= aLength; ay /= aLength; az /= aLength; aw /= aLength;
            bx /= bLength; by /= bLength; bz /= bLength; bw /= bLength;

            double cos = ax * bx + ay * by + az * bz + aw * bw;
            if (cos < 0.0)
            {
                // Take the shorter arc.
                cos = -cos;
                bx = -bx; by = -by; bz = -bz; bw = -bw;
            }

            double wa, wb;
            if (cos > 0.9999995)
            {
                wa = 1.0 - t;
                wb = t;
            }
            else
            {
                double angle = Math.Acos(Math.Min(cos, 1.0));
                double sin = Math.Sin(angle);
                wa = Math.Sin((1.0 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin;
            }

            double rx = ax * wa + bx * wb;
            double ry = ay * wa + by * wb;
            double rz = az * wa + bz * wb;
            double rw = aw * wa + bw * wb;
            double length = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
            if (length < 1e-20)
            {
                return identity;
            }
            return new Quaternion((float)(rx / length), (float)(ry / length), (float)(rz / length), (float)(rw / length));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

        // Component-wise blend along the shorter arc, then normalised.
        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            float wa = 1f - t;
            float wb = t * sign;
            Quaternion result = new Quaternion(
                a.x * wa + b.x * wb,
                a.y * wa + b.y * wb,
                a.z * wa + b.z * wb,
                a.w * wa + b.w * wb);
            return Normalize(result);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x2 = rotation.x * 2f;
            float y2 = rotation.y * 2f;
            float z2 = rotation.z * 2f;
            float xx = rotation.x * x2;
            float yy = rotation.y * y2;
            float zz = rotation.z * z2;
            float xy = rotation.x * y2;
            float xz = rotation.x * z2;
            float yz = rotation.y * z2;
            float wx = rotation.w * x2;
            float wy = rotation.w * y2;
            float wz = rotation.w * z2;

            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs) => IsEqualUsingDot(Dot(lhs, rhs));

        public static bool operator !=(Quaternion lhs, Quaternion rhs) => !(lhs == rhs);

        public override bool Equals(object other) => other is Quaternion q && Equals(q);

        public bool Equals(Quaternion other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString() => ToString(null, null);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            MathFormat.Defaults(ref format, ref formatProvider, "F5");
            return "(" + x.ToString(format, formatProvider) + ", " + y.ToString(format, formatProvider) + ", "
                + z.ToString(format, formatProvider) + ", " + w.ToString(format, formatProvider) + ")";
        }
    }
}

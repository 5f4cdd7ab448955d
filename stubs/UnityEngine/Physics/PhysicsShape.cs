// Stand-in engine internals for UnityEngine physics: the world shape of a collider (sphere/capsule as a round
// segment, box as an oriented box) and the exact geometry the queries, casts and contacts use.
using System;

namespace UnityEngine
{
    internal enum ShapeKind
    {
        Round,
        Box
    }

    /// <summary>A sphere or capsule (points A..B swept by Radius; A == B for a sphere), or an oriented box.</summary>
    internal struct PhysicsShape
    {
        public ShapeKind Kind;
        public Vector3 A;
        public Vector3 B;
        public float Radius;
        public Vector3 Center;
        public Quaternion Rotation;
        public Vector3 Half;

        public static PhysicsShape Sphere(Vector3 center, float radius) => Capsule(center, center, radius);

        public static PhysicsShape Capsule(Vector3 a, Vector3 b, float radius) =>
            new PhysicsShape { Kind = ShapeKind.Round, A = a, B = b, Radius = Mathf.Max(0f, radius), Rotation = Quaternion.identity };

        public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 half) =>
            new PhysicsShape
            {
                Kind = ShapeKind.Box, Center = center, Rotation = rotation,
                Half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z))
            };

        public Vector3 Centroid => Kind == ShapeKind.Round ? (A + B) * 0.5f : Center;

        public Bounds Bounds
        {
            get
            {
                var b = new Bounds();
                if (Kind == ShapeKind.Round)
                {
                    var r = new Vector3(Radius, Radius, Radius);
                    b.SetMinMax(Vector3.Min(A, B) - r, Vector3.Max(A, B) + r);
                    return b;
                }

                var ax = Rotation * new Vector3(Half.x, 0f, 0f);
                var ay = Rotation * new Vector3(0f, Half.y, 0f);
                var az = Rotation * new Vector3(0f, 0f, Half.z);
                var ext = new Vector3(
                    Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(Center, ext * 2f);
            }
        }
    }

    internal static class PhysicsGeometry
    {
        private const float Tiny = 1e-9f;
        internal const float ContactEpsilon = 1e-5f;

        // ---------- points, segments, boxes ----------

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            var ab = b - a;
            var l2 = Vector3.Dot(ab, ab);
            if (l2 < Tiny) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
        }

        /// <summary>Closest points between segments p1..q1 and p2..q2.</summary>
        internal static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            var d1 = q1 - p1;
            var d2 = q2 - p2;
            var r = p1 - p2;
            double a = Vector3.Dot(d1, d1);
            double e = Vector3.Dot(d2, d2);
            double f = Vector3.Dot(d2, r);
            double s, t;
            if (a <= Tiny && e <= Tiny)
            {
                s = t = 0;
            }
            else if (a <= Tiny)
            {
                s = 0;
                t = Clamp01(f / e);
            }
            else
            {
                double c = Vector3.Dot(d1, r);
                if (e <= Tiny)
                {
                    t = 0;
                    s = Clamp01(-c / a);
                }
                else
                {
                    double b = Vector3.Dot(d1, d2);
                    var denom = a * e - b * b;
                    s = denom > 1e-12 * a * e ? Clamp01((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    if (t < 0)
                    {
                        t = 0;
                        s = Clamp01(-c / a);
                    }
                    else if (t > 1)
                    {
                        t = 1;
                        s = Clamp01((b - c) / a);
                    }
                }
            }

            c1 = p1 + d1 * (float)s;
            c2 = p2 + d2 * (float)t;
        }

        private static double Clamp01(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        internal static Vector3 ToBoxLocal(in PhysicsShape box, Vector3 p) => Quaternion.Inverse(box.Rotation) * (p - box.Center);

        internal static Vector3 ClosestOnBox(in PhysicsShape box, Vector3 p)
        {
            var l = ToBoxLocal(box, p);
            var c = new Vector3(
                Mathf.Clamp(l.x, -box.Half.x, box.Half.x),
                Mathf.Clamp(l.y, -box.Half.y, box.Half.y),
                Mathf.Clamp(l.z, -box.Half.z, box.Half.z));
            return box.Center + box.Rotation * c;
        }

        /// <summary>First parameter t in [0,1] where segment a..b is inside the box, or -1 when it never is.</summary>
        private static float SegmentEntersBox(Vector3 a, Vector3 b, in PhysicsShape box)
        {
            var la = ToBoxLocal(box, a);
            var d = ToBoxLocal(box, b) - la;
            float t0 = 0f, t1 = 1f;
            for (var i = 0; i < 3; i++)
            {
                var o = la[i];
                var h = box.Half[i];
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o < -h || o > h) return -1f;
                    continue;
                }

                var u = (-h - o) / d[i];
                var v = (h - o) / d[i];
                if (u > v) (u, v) = (v, u);
                t0 = Mathf.Max(t0, u);
                t1 = Mathf.Min(t1, v);
                if (t0 > t1) return -1f;
            }

            return t0;
        }

        /// <summary>Closest points between segment a..b and a box; they coincide when the segment touches the box.</summary>
        internal static void ClosestSegmentBox(Vector3 a, Vector3 b, in PhysicsShape box, out Vector3 segPoint, out Vector3 boxPoint)
        {
            var enter = SegmentEntersBox(a, b, box);
            if (enter >= 0f)
            {
                segPoint = boxPoint = a + (b - a) * enter;
                return;
            }

            if ((b - a).sqrMagnitude < Tiny)
            {
                segPoint = a;
                boxPoint = ClosestOnBox(box, a);
                return;
            }

            // The squared distance from a point moving along the segment to a convex box is convex: golden section.
            const float golden = 0.618034f;
            float lo = 0f, hi = 1f;
            var x1 = hi - golden * (hi - lo);
            var x2 = lo + golden * (hi - lo);
            var f1 = SqrBoxDistance(a + (b - a) * x1, box);
            var f2 = SqrBoxDistance(a + (b - a) * x2, box);
            for (var i = 0; i < 60 && hi - lo > 1e-7f; i++)
            {
                if (f1 <= f2)
                {
                    hi = x2;
                    x2 = x1;
                    f2 = f1;
                    x1 = hi - golden * (hi - lo);
                    f1 = SqrBoxDistance(a + (b - a) * x1, box);
                }
                else
                {
                    lo = x1;
                    x1 = x2;
                    f1 = f2;
                    x2 = lo + golden * (hi - lo);
                    f2 = SqrBoxDistance(a + (b - a) * x2, box);
                }
            }

            var best = (lo + hi) * 0.5f;
            var fb = SqrBoxDistance(a + (b - a) * best, box);
            if (SqrBoxDistance(a, box) < fb)
            {
                best = 0f;
                fb = SqrBoxDistance(a, box);
            }

            if (SqrBoxDistance(b, box) < fb) best = 1f;
            segPoint = a + (b - a) * best;
            boxPoint = ClosestOnBox(box, segPoint);
        }

        private static float SqrBoxDistance(Vector3 p, in PhysicsShape box) => (p - ClosestOnBox(box, p)).sqrMagnitude;

        // ---------- closest point, containment ----------

        /// <summary>The point on the shape nearest to p; p itself when p is inside (Unity's rule).</summary>
        internal static Vector3 ClosestPoint(in PhysicsShape s, Vector3 p)
        {
            if (s.Kind == ShapeKind.Box) return ClosestOnBox(s, p);
            var c = ClosestOnSegment(p, s.A, s.B);
            var v = p - c;
            var d = v.magnitude;
            return d <= s.Radius ? p : c + v * (s.Radius / d);
        }

        // ---------- rays ----------

        /// <summary>Ray (unit direction) against the shape. A ray starting inside the shape does not hit it (Unity's rule).</summary>
        internal static bool Raycast(in PhysicsShape s, Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            bool hit;
            if (s.Kind == ShapeKind.Box)
                hit = RayBox(s, origin, dir, out distance, out normal);
            else
                hit = RayCapsule(origin, dir, s.A, s.B, s.Radius, out distance, out normal);
            return hit && distance <= maxDistance;
        }

        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0f;
            var m = o - c;
            var b = Vector3.Dot(m, d);
            var cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f) return false;
            if (b > 0f) return false;
            var disc = b * b - cc;
            if (disc < 0f) return false;
            t = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
            return true;
        }

        internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
        {
            t = float.PositiveInfinity;
            normal = -d;
            var axis = ClosestOnSegment(o, a, b);
            if ((o - axis).sqrMagnitude <= r * r) return false;

            var found = false;
            if (RaySphere(o, d, a, r, out var ta) && ta < t)
            {
                t = ta;
                found = true;
            }

            if ((b - a).sqrMagnitude > Tiny && RaySphere(o, d, b, r, out var tb) && tb < t)
            {
                t = tb;
                found = true;
            }

            var ab = b - a;
            var len = ab.magnitude;
            if (len > 1e-6f)
            {
                var u = ab / len;
                var od = d - u * Vector3.Dot(d, u);
                var om = (o - a) - u * Vector3.Dot(o - a, u);
                var qa = Vector3.Dot(od, od);
                var qb = Vector3.Dot(od, om);
                var qc = Vector3.Dot(om, om) - r * r;
                if (qa > 1e-12f)
                {
                    var disc = qb * qb - qa * qc;
                    if (disc >= 0f)
                    {
                        var tc = (-qb - Mathf.Sqrt(disc)) / qa;
                        if (tc >= 0f && tc < t)
                        {
                            var h = Vector3.Dot(o + d * tc - a, u);
                            if (h >= 0f && h <= len)
                            {
                                t = tc;
                                found = true;
                            }
                        }
                    }
                }
            }

            if (!found) return false;
            var p = o + d * t;
            var n = p - ClosestOnSegment(p, a, b);
            normal = n.sqrMagnitude > Tiny ? n.normalized : -d;
            return true;
        }

        internal static bool RayBox(in PhysicsShape box, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = -d;
            var inv = Quaternion.Inverse(box.Rotation);
            var lo = inv * (o - box.Center);
            var ld = inv * d;
            var tmin = float.NegativeInfinity;
            var tmax = float.PositiveInfinity;
            var axis = -1;
            var sign = 0f;
            var inside = true;
            for (var i = 0; i < 3; i++)
            {
                var h = box.Half[i];
                if (lo[i] < -h || lo[i] > h) inside = false;
                if (Mathf.Abs(ld[i]) < 1e-12f)
                {
                    if (lo[i] < -h || lo[i] > h) return false;
                    continue;
                }

                var t1 = (-h - lo[i]) / ld[i];
                var t2 = (h - lo[i]) / ld[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                    sign = ld[i] > 0f ? -1f : 1f;
                }

                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }

            if (inside || axis < 0 || tmin < 0f) return false;
            t = tmin;
            var ln = Vector3.zero;
            ln[axis] = sign;
            normal = box.Rotation * ln;
            return true;
        }

        // ---------- distance, overlap, penetration ----------

        /// <summary>Separation between a round query (segment a..b, radius r) and a shape, with the closest points of the cores.</summary>
        internal static float Distance(Vector3 a, Vector3 b, float r, in PhysicsShape s, out Vector3 queryPoint, out Vector3 shapePoint)
        {
            if (s.Kind == ShapeKind.Box)
            {
                ClosestSegmentBox(a, b, s, out queryPoint, out shapePoint);
                return (queryPoint - shapePoint).magnitude - r;
            }

            ClosestSegmentSegment(a, b, s.A, s.B, out queryPoint, out shapePoint);
            return (queryPoint - shapePoint).magnitude - r - s.Radius;
        }

        internal static bool Overlaps(in PhysicsShape x, in PhysicsShape y)
        {
            if (x.Kind == ShapeKind.Round) return Distance(x.A, x.B, x.Radius, y, out _, out _) <= 0f;
            if (y.Kind == ShapeKind.Round) return Distance(y.A, y.B, y.Radius, x, out _, out _) <= 0f;
            return BoxBoxSat(x, y, out _, out _);
        }

        /// <summary>The translation that separates x from y: direction to move x, and how far. False when they do not overlap.</summary>
        internal static bool Penetration(in PhysicsShape x, in PhysicsShape y, out Vector3 direction, out float depth)
        {
            bool hit;
            if (x.Kind == ShapeKind.Round)
            {
                hit = RoundPenetration(x, y, out direction, out depth);
            }
            else if (y.Kind == ShapeKind.Round)
            {
                hit = RoundPenetration(y, x, out direction, out depth);
                direction = -direction;
            }
            else
            {
                hit = BoxBoxSat(x, y, out direction, out depth);
            }

            if (hit && depth > 0f) return true;
            direction = Vector3.zero;
            depth = 0f;
            return false;
        }

        private static bool RoundPenetration(in PhysicsShape x, in PhysicsShape y, out Vector3 direction, out float depth)
        {
            direction = Vector3.zero;
            depth = 0f;
            if (y.Kind == ShapeKind.Round)
            {
                ClosestSegmentSegment(x.A, x.B, y.A, y.B, out var cx, out var cy);
                var v = cx - cy;
                var d = v.magnitude;
                depth = x.Radius + y.Radius - d;
                if (depth <= 0f) return false;
                if (d > 1e-6f)
                {
                    direction = v / d;
                }
                else
                {
                    var n = Vector3.Cross(x.B - x.A, y.B - y.A);
                    if (n.sqrMagnitude < 1e-10f) n = AnyPerpendicular(x.B - x.A, y.B - y.A);
                    n = n.normalized;
                    direction = Vector3.Dot(n, x.Centroid - y.Centroid) < 0f ? -n : n;
                }

                return true;
            }

            ClosestSegmentBox(x.A, x.B, y, out var sp, out var bp);
            var gap = sp - bp;
            var dist = gap.magnitude;
            if (dist > 1e-6f)
            {
                depth = x.Radius - dist;
                if (depth <= 0f) return false;
                direction = gap / dist;
                return true;
            }

            // The core segment reaches into the box: separating axes of a segment against a box.
            if (!SegmentBoxSat(x.A, x.B, y, out direction, out var coreDepth)) return false;
            depth = coreDepth + x.Radius;
            return true;
        }

        private static Vector3 AnyPerpendicular(Vector3 u, Vector3 v)
        {
            var d = u.sqrMagnitude > Tiny ? u : v;
            if (d.sqrMagnitude <= Tiny) return Vector3.up;
            var n = Vector3.Cross(d, Vector3.up);
            if (n.sqrMagnitude < 1e-8f) n = Vector3.Cross(d, Vector3.right);
            return n;
        }

        private static void BoxAxes(in PhysicsShape box, Vector3[] into, int at)
        {
            into[at] = box.Rotation * Vector3.right;
            into[at + 1] = box.Rotation * Vector3.up;
            into[at + 2] = box.Rotation * Vector3.forward;
        }

        private static float BoxRadius(in PhysicsShape box, Vector3[] axes, int at, Vector3 n) =>
            box.Half.x * Mathf.Abs(Vector3.Dot(axes[at], n)) +
            box.Half.y * Mathf.Abs(Vector3.Dot(axes[at + 1], n)) +
            box.Half.z * Mathf.Abs(Vector3.Dot(axes[at + 2], n));

        private static bool SegmentBoxSat(Vector3 a, Vector3 b, in PhysicsShape box, out Vector3 direction, out float depth)
        {
            var axes = new Vector3[3];
            BoxAxes(box, axes, 0);
            var seg = b - a;
            var candidates = new Vector3[6];
            var count = 0;
            for (var i = 0; i < 3; i++)
                candidates[count++] = axes[i];
            if (seg.sqrMagnitude > Tiny)
                for (var i = 0; i < 3; i++)
                {
                    var c = Vector3.Cross(seg.normalized, axes[i]);
                    if (c.sqrMagnitude > 1e-6f) candidates[count++] = c.normalized;
                }

            direction = Vector3.zero;
            depth = float.PositiveInfinity;
            for (var i = 0; i < count; i++)
            {
                var n = candidates[i];
                var pa = Vector3.Dot(a, n);
                var pb = Vector3.Dot(b, n);
                var segMin = Mathf.Min(pa, pb);
                var segMax = Mathf.Max(pa, pb);
                var c = Vector3.Dot(box.Center, n);
                var r = BoxRadius(box, axes, 0, n);
                var plus = c + r - segMin;
                var minus = segMax - (c - r);
                if (plus <= 0f || minus <= 0f) return false;
                if (plus < depth)
                {
                    depth = plus;
                    direction = n;
                }

                if (minus < depth)
                {
                    depth = minus;
                    direction = -n;
                }
            }

            return count > 0;
        }

        private static bool BoxBoxSat(in PhysicsShape x, in PhysicsShape y, out Vector3 direction, out float depth)
        {
            var axes = new Vector3[6];
            BoxAxes(x, axes, 0);
            BoxAxes(y, axes, 3);
            var between = x.Center - y.Center;
            direction = Vector3.zero;
            depth = float.PositiveInfinity;
            for (var i = 0; i < 15; i++)
            {
                Vector3 n;
                if (i < 6)
                {
                    n = axes[i];
                }
                else
                {
                    n = Vector3.Cross(axes[(i - 6) / 3], axes[3 + (i - 6) % 3]);
                    if (n.sqrMagnitude < 1e-6f) continue;
                    n = n.normalized;
                }

                var dist = Vector3.Dot(between, n);
                var overlap = BoxRadius(x, axes, 0, n) + BoxRadius(y, axes, 3, n) - Mathf.Abs(dist);
                if (overlap < 0f) return false;
                if (overlap < depth)
                {
                    depth = overlap;
                    direction = dist >= 0f ? n : -n;
                }
            }

            return true;
        }

        // ---------- sweeps ----------

        /// <summary>
        /// Sweeps a round query (segment a..b, radius r) along a unit direction against a shape.
        /// Returns false on a miss. startsInside is true (distance 0) when they overlap before moving.
        /// </summary>
        internal static bool Sweep(Vector3 a, Vector3 b, float r, Vector3 dir, float maxDistance, in PhysicsShape s,
            out float distance, out Vector3 point, out Vector3 normal, out bool startsInside)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = -dir;
            startsInside = false;
            if (Distance(a, b, r, s, out _, out _) <= 0f)
            {
                startsInside = true;
                return true;
            }

            var querySphere = (b - a).sqrMagnitude < Tiny;
            var targetSphere = s.Kind == ShapeKind.Round && (s.B - s.A).sqrMagnitude < Tiny;
            float t;
            if (s.Kind == ShapeKind.Round && querySphere)
            {
                if (!RayCapsule(a, dir, s.A, s.B, s.Radius + r, out t, out _)) return false;
            }
            else if (targetSphere)
            {
                if (!RayCapsule(s.A, -dir, a, b, s.Radius + r, out t, out _)) return false;
            }
            else if (!Advance(a, b, r, dir, maxDistance, s, out t))
            {
                return false;
            }

            if (t > maxDistance) return false;
            distance = t;
            var offset = dir * t;
            Distance(a + offset, b + offset, r, s, out var qp, out var sp);
            var n = qp - sp;
            normal = n.sqrMagnitude > 1e-12f ? n.normalized : -dir;
            point = s.Kind == ShapeKind.Round ? sp + normal * s.Radius : sp;
            return true;
        }

        /// <summary>Conservative advancement: the query moves at unit speed, so it can always step by the current gap.</summary>
        private static bool Advance(Vector3 a, Vector3 b, float r, Vector3 dir, float maxDistance, in PhysicsShape s, out float t)
        {
            t = 0f;
            var gap = Distance(a, b, r, s, out _, out _);
            for (var i = 0; i < 500; i++)
            {
                if (gap <= ContactEpsilon) return true;
                var next = t + gap;
                if (next > maxDistance) return false;
                var offset = dir * next;
                var nextGap = Distance(a + offset, b + offset, r, s, out _, out _);
                // The gap is convex in t: once a full step does not shrink it, it never reaches zero.
                if (nextGap >= gap) return false;
                t = next;
                gap = nextGap;
            }

            return gap <= 1e-3f;
        }
    }
}

// Stand-in for UnityEngine.AnimationCurve: keyframed curve, cubic Hermite (or weighted Bezier) between keys, clamped outside.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            SetKeys(keys);
        }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set => SetKeys(value);
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        private void SetKeys(Keyframe[] keys)
        {
            m_Keys.Clear();
            if (keys == null)
            {
                return;
            }
            m_Keys.AddRange(keys);
            SortKeys();
        }

        private void SortKeys()
        {
            // Stable sort by time.
            for (int i = 1; i < m_Keys.Count; i++)
            {
                Keyframe key = m_Keys[i];
                int j = i - 1;
                while (j >= 0 && m_Keys[j].time > key.time)
                {
                    m_Keys[j + 1] = m_Keys[j];
                    j--;
                }
                m_Keys[j + 1] = key;
            }
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            Keyframe first = m_Keys[0];
            if (count == 1 || time <= first.time)
            {
                return first.value;
            }
            Keyframe last = m_Keys[count - 1];
            if (time >= last.time)
            {
                return last.value;
            }

            int lo = 0;
            int hi = count - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) >> 1;
                if (m_Keys[mid].time <= time)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            return EvaluateSegment(m_Keys[lo], m_Keys[hi], time);
        }

        private static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float span = k1.time - k0.time;
            if (span <= 0f)
            {
                return k0.value;
            }
            float outTangent = k0.outTangent;
            float inTangent = k1.inTangent;

            // An infinite tangent makes the segment a step holding the left value.
            if (float.IsInfinity(outTangent) || float.IsInfinity(inTangent))
            {
                return k0.value;
            }

            double s = (time - k0.time) / (double)span;
            bool outWeighted = (k0.weightedMode & WeightedMode.Out) != 0;
            bool inWeighted = (k1.weightedMode & WeightedMode.In) != 0;

            if (!outWeighted && !inWeighted)
            {
                double s2 = s * s;
                double s3 = s2 * s;
                double h00 = 2.0 * s3 - 3.0 * s2 + 1.0;
                double h10 = s3 - 2.0 * s2 + s;
                double h01 = -2.0 * s3 + 3.0 * s2;
                double h11 = s3 - s2;
                return (float)(h00 * k0.value + h10 * span * outTangent + h01 * k1.value + h11 * span * inTangent);
            }

            // Weighted: a cubic Bezier in (normalised time, value); solve its time polynomial for s.
            double w1 = outWeighted ? Math.Clamp((double)k0.outWeight, 0.0, 1.0) : Keyframe.DefaultWeight;
            double w2 = inWeighted ? Math.Clamp((double)k1.inWeight, 0.0, 1.0) : Keyframe.DefaultWeight;
            double x1 = w1;
            double x2 = 1.0 - w2;
            double y0 = k0.value;
            double y1 = k0.value + w1 * span * outTangent;
            double y2 = k1.value - w2 * span * inTangent;
            double y3 = k1.value;

            double u = SolveBezierParameter(x1, x2, s);
            double v = 1.0 - u;
            return (float)(v * v * v * y0 + 3.0 * v * v * u * y1 + 3.0 * v * u * u * y2 + u * u * u * y3);
        }

        private static double BezierTime(double x1, double x2, double u)
        {
            double v = 1.0 - u;
            return 3.0 * v * v * u * x1 + 3.0 * v * u * u * x2 + u * u * u;
        }

        private static double SolveBezierParameter(double x1, double x2, double target)
        {
            double lo = 0.0;
            double hi = 1.0;
            double u = target;
            for (int i = 0; i < 64; i++)
            {
                double x = BezierTime(x1, x2, u);
                double error = x - target;
                if (Math.Abs(error) < 1e-9)
                {
                    return u;
                }
                if (error > 0.0)
                {
                    hi = u;
                }
                else
                {
                    lo = u;
                }
                double v = 1.0 - u;
                double derivative = 3.0 * v * v * x1 + 6.0 * v * u * (x2 - x1) + 3.0 * u * u * (1.0 - x2);
                double next = derivative > 1e-12 ? u - error / derivative : double.NaN;
                u = next > lo && next < hi ? next : (lo + hi) * 0.5;
            }
            return u;
        }

        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index >= 0)
            {
                // Smooth tangent from the neighbouring keys.
                Keyframe key = m_Keys[index];
                float tangent = SmoothSlope(index);
                key.inTangent = tangent;
                key.outTangent = tangent;
                m_Keys[index] = key;
            }
            return index;
        }

        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time)
            {
                index++;
            }
            if (index < m_Keys.Count && m_Keys[index].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(index, key);
            return index;
        }

        public int MoveKey(int index, Keyframe key)
        {
            if (index < 0 || index >= m_Keys.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            m_Keys.RemoveAt(index);
            int newIndex = AddKey(key);
            if (newIndex < 0)
            {
                // Another key already sits at that time: it is replaced.
                for (int i = 0; i < m_Keys.Count; i++)
                {
                    if (m_Keys[i].time == key.time)
                    {
                        m_Keys[i] = key;
                        return i;
                    }
                }
            }
            return newIndex;
        }

        public void RemoveKey(int index)
        {
            if (index < 0 || index >= m_Keys.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            m_Keys.RemoveAt(index);
        }

        public void ClearKeys()
        {
            m_Keys.Clear();
        }

        public void CopyFrom(AnimationCurve other)
        {
            SetKeys(other == null ? null : other.keys);
        }

        private float SmoothSlope(int index)
        {
            Keyframe key = m_Keys[index];
            bool hasPrevious = index > 0;
            bool hasNext = index < m_Keys.Count - 1;
            if (hasPrevious && hasNext)
            {
                Keyframe previous = m_Keys[index - 1];
                Keyframe next = m_Keys[index + 1];
                return (next.value - previous.value) / (next.time - previous.time);
            }
            if (hasPrevious)
            {
                Keyframe previous = m_Keys[index - 1];
                return (key.value - previous.value) / (key.time - previous.time);
            }
            if (hasNext)
            {
                Keyframe next = m_Keys[index + 1];
                return (next.value - key.value) / (next.time - key.time);
            }
            return 0f;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, slope),
                new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, 0f),
                new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}

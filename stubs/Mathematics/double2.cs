// Stand-in for Unity.Mathematics.double2: a serializable pair of doubles.
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public struct double2
    {
        public static readonly double2 zero = default;

        public double x;
        public double y;

        public double2(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}

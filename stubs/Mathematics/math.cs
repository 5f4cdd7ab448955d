// Stand-in for Unity.Mathematics.math: the double functions the game calls, on System.Math.
using System;

namespace Unity.Mathematics
{
    public static partial class math
    {
        public static double clamp(double x, double a, double b) => Math.Max(a, Math.Min(b, x));
        public static double max(double x, double y) => Math.Max(x, y);
        public static double abs(double x) => Math.Abs(x);
        public static double exp(double x) => Math.Exp(x);
        public static double pow(double x, double y) => Math.Pow(x, y);
        public static double log(double x) => Math.Log(x);
        public static double sin(double x) => Math.Sin(x);
    }
}

using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Every curve maps 0 to 0 and 1 to 1. At t = 0.5 they give 0.5, 0.25 and about 0.177. A
    /// negative t gives NaN from the 2.5 power.
    /// </summary>
    public static class TaltaLorCurveHelper
    {
        /// <summary>
        /// Первоначальный вариант затухания кривой AnimationCurve это: x
        /// </summary>
        public static float CustomFadeCurveOriginal(float t)
        {
            return t;
        }

        /// <summary>
        /// Вариант затухания кривой AnimationCurve: x * x
        /// </summary>
        public static float CustomFadeCurveSquare(float t)
        {
            return t * t;
        }

        /// <summary>
        /// Вариант затухания кривой AnimationCurve: x ^ 2.5
        /// </summary>
        public static float CustomFadeCurvePow(float t)
        {
            return Mathf.Pow(t, 2.5f);
        }

    }
}

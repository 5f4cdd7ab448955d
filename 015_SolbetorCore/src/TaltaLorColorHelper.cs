using  UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Набор для работы с цветами.
    /// </summary>
    public static class TaltaLorColorHelper
    {
        /// <summary>
        /// Создает новый цвет с заданной прозрачностью
        /// </summary>
        public static Color ChangeAlpha(Color source, float alpha)
        {
            // Only alpha is replaced, and it is not clamped, so values outside 0–1 pass through.
            return new Color(source.r, source.g, source.b, alpha);
        }
    }
}

using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorTimerExtensions
    {
        /// <summary>
        /// 타이머 문자열로 변환 (남은 시간 기준, ceil)
        /// 예: 115 → "01:55", 0.2 → "00:01"
        /// </summary>
        public static string ExtFormatTimeRemaining(this float time)
        {
            // Rounding up means the display shows "00:00" only at zero or below. For example, 59.1
            // gives "01:00".
            int roundedTotalSeconds = Mathf.CeilToInt(time);
            int minutes = roundedTotalSeconds / 60;
            int seconds = roundedTotalSeconds % 60;
            return string.Format("{0:00}:{1:00}", minutes, seconds);
        }

        /// <summary>
        /// 타이머 문자열로 변환 (경과 시간 기준, floor)
        /// 예: 115 → "01:55", 0.9 → "00:00"
        /// </summary>
        public static string ExtFormatTimeElapsed(this float time)
        {
            // Rounding down never shows time that has not yet passed. For example, 59.9 gives
            // "00:59".
            int roundedTotalSeconds = Mathf.FloorToInt(time);
            int minutes = roundedTotalSeconds / 60;
            int seconds = roundedTotalSeconds % 60;
            return string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }
}

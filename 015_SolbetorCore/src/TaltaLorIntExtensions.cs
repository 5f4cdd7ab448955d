using System;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorIntExtensions
    {
        // ---------------------------
        // ExtRandom
        // ---------------------------
        public static int ExtRandom(this int count)
        {
            // The upper bound is exclusive, so the result lies in 0..count-1. A count of 0 gives
            // 0.
            return UnityEngine.Random.Range(0, count);
        }

        // ---------------------------
        // ExtDecreaseCycle / ExtIncreaseCycle
        // ---------------------------
        /// <summary>
        /// value를 1 감소시키되, 0보다 작아지면 max-1로 순환
        /// </summary>
        public static void ExtDecreaseCycle(this ref int value, int max)
        {
            // Assumes value starts in [0, max). With max 3 the steps are 0 → 2 → 1 → 0.
            value--;
            if (value < 0)
                value = max - 1;
        }

        /// <summary>
        /// value를 1 증가시키되, max 이상이면 0으로 순환
        /// </summary>
        public static void ExtIncreaseCycle(this ref int value, int max)
        {
            // With max 3 the steps are 0 → 1 → 2 → 0. The >= test also wraps a value that already
            // exceeds max.
            value++;
            if (value >= max)
                value = 0;
        }

        // ---------------------------
        // ExtIncreaseToMax / ExtDecreaseToMin / ExtDecreaseToZero
        // ---------------------------
        /// <summary>
        /// value가 max 미만일 때만 증가시키고 true 반환
        /// </summary>
        public static bool ExtIncreaseToMax(this ref int value, int max)
        {
            // Returns false, and leaves value unchanged, once value reaches max.
            if (value < max)
            {
                value++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// value가 min 초과일 때만 감소시키고 true 반환
        /// </summary>
        public static bool ExtDecreaseToMin(this ref int value, int min)
        {
            if (value > min)
            {
                value--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// value가 0보다 클 때만 감소시키고 true 반환
        /// </summary>
        public static bool ExtDecreaseToZero(this ref int value)
        {
            return value.ExtDecreaseToMin(0);
        }

        /// <summary>
        /// 리스트나 문자열 배열 인덱스를 다음으로 넘기되 count-1을 넘지 않도록 증가
        /// </summary>
        public static bool ExtIncreaseIndexToEnd(this ref int index, int count)
        {
            // With count 5 the index stops at 4. With a count of 0 or 1 it never moves.
            if (index < count - 1)
            {
                index++;
                return true;
            }
            return false;
        }

        // ---------------------------
        // ExtToLayerMask
        // ---------------------------
        /// <summary>
        /// int → LayerMask 변환
        /// </summary>
        public static LayerMask ExtToLayerMask(this int layerId)
        {
            // Takes a layer index, not a name: layer 3 gives mask 8 (binary 1000).
            return 1 << layerId;
        }

        /// <summary>
        /// The button index that Unity's mouse input takes.
        /// </summary>
        public static int ExtAsInt(this TaltaLorMouseButtonEnum button)
        {
            return (int)button;
        }

        public static string ExtToTime(this int seconds)
        {
            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            // Minutes do not wrap at an hour: 3725 seconds gives "62:05".
            return $"{(int)ts.TotalMinutes:00}:{ts.Seconds:00}";
        }
    }
}

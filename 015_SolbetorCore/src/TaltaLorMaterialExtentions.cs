using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorMaterialExtentions
    {
        /// <summary>
        /// 인스턴스 재질일 때 베이스 재질 이름만 추출 (예: Car_Red (Instance) → Car_Red)
        /// </summary>
        public static string ExtToCompareName(this Material material)
        {
            // Removes only the exact " (Instance)" text, leading space included.
            return material.name.Replace(" (Instance)", "");
        }
    }
}

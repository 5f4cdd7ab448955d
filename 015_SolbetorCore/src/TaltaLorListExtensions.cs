/*
 * Index bounds checks for lists and arrays, array-to-List copying, and a search for the first item
 * of a given type in any sequence.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public static class TaltaLorListExtensions
    {
        // ---------------------------
        // 인덱스 유효 체크
        // ---------------------------
        public static bool ExtIsValidIndex<T>(this List<T> list, int index)
        {
            // Both bounds are checked, so -1 and Count give false; a null list throws.
            return index >= 0 && index < list.Count;
        }

        public static bool ExtIsValidIndex<T>(this T[] array, int index)
        {
            return index >= 0 && index < array.Length;
        }

        // ---------------------------
        // 배열 → List 변환
        // ---------------------------
        public static List<T> ExtToList<T>(this T[] array)
        {
            List<T> newList = new List<T>();
            // A null or empty array yields an empty new list, never null.
            if (array == null || array.Length == 0)
                return newList;

            for (int i = 0; i < array.Length; i++)
            {
                newList.Add(array[i]);
            }
            return newList;
        }

        public static bool ExtTryGet<T>(this System.Collections.IEnumerable list, out T result) where T : class
        {
            foreach (var item in list)
            {
                // Null items fail the type test and are skipped; the first match in enumeration
                // order wins.
                if (item is T match)
                {
                    result = match;
                    return true;
                }
            }

            result = default;
            return false;
        }
    }
}

/*
 * Copies the public, non-readonly instance fields of one object into another of the identical
 * runtime type, running each value through CopyValue. CopyValue and CopySameType call each other.
 * Unity objects, value types and strings are shared as they are. Arrays, lists and dictionaries
 * are rebuilt with copied elements. Any other class is constructed fresh and filled field by
 * field.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorCopyableHelper
    {
        private const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;
        public static void CopySameType(object from, object to)
        {
            if (from == null)
                throw new ArgumentNullException(nameof(from));

            if (to == null)
                throw new ArgumentNullException(nameof(to));

            Type fromType = from.GetType();
            Type toType = to.GetType();

            if (fromType != toType) // 정확히 같은 타입만 허용
                throw new ArgumentException(
                    $"Cannot copy {fromType.Name} to {toType.Name}. Types must be the same.");

            // public 필드 코드 타입으로 복사
            foreach (FieldInfo fromField in fromType.GetFields(PublicInstance))
            {
                if (fromField.IsInitOnly) continue; // readonly skip

                object fromValue = fromField.GetValue(from);
                object toValue = CopyValue(fromValue);

                // Properties and non-public fields are not touched, so the target keeps its own
                // values for those.
                fromField.SetValue(to, toValue);
            }
        }

        private static object CopyValue(object value)
        {
            // A null source field clears the target field rather than leaving its old value.
            if (value == null) return null;

            Type t = value.GetType();

            // UnityEngine.Object(Prefab/Asset/SO 등)는 reference 유지
            if (value is UnityEngine.Object) return value;

            // value 타입(int, float, enum, bool ...)
            if (t.IsValueType || t == typeof(string)) return value;

            // 배열이면 deep copy (원본 수정 방지)
            if (value is Array arr)
            {
                // The element type comes from the array's own type, so an int[3] becomes a new
                // int[3] that holds the same values.
                Array arrCopy = Array.CreateInstance(t.GetElementType(), arr.Length);

                for (int i = 0; i < arr.Length; i++)
                {
                    object child = CopyValue(arr.GetValue(i));
                    arrCopy.SetValue(child, i);
                }

                return arrCopy;
            }

            // List/Dictionary 등 컬렉션은 항목까지 복사
            if (value is IList list)
            {
                // The list's runtime type must have a public parameterless constructor. Items are
                // appended in enumeration order.
                IList listCopy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                    listCopy.Add(CopyValue(item));
                return listCopy;
            }

            if (value is IDictionary dict)
            {
                IDictionary dictCopy = (IDictionary)Activator.CreateInstance(t);
                // Keys are shared as they are; only values go through CopyValue.
                foreach (DictionaryEntry entry in dict)
                    dictCopy.Add(entry.Key, CopyValue(entry.Value));
                return dictCopy;
            }

            // 기본 정책: deep copy (원본 수정 방지 목적에 맞춤)
            object copy = Activator.CreateInstance(t);
            // Types without a public parameterless constructor make CreateInstance throw here.
            CopySameType(value, copy);
            return copy;
        }
    }
}

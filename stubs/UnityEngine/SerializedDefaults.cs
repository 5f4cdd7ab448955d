// Stand-in for Unity's serializer: which fields it keeps, the values it gives null ones, and its deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> Cache = new();

        /// <summary>Instance fields Unity serializes: public or [SerializeField], not [NonSerialized], not readonly/const.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (Cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                               .Where(f => !f.IsInitOnly && !f.IsNotSerialized &&
                                           (f.IsDefined(typeof(SerializeReference)) ||
                                            ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType)))));
            return Cache[type] = list.ToArray();
        }

        private static bool IsSerializableType(Type t)
        {
            // Nested arrays and lists pass here; Unity does not serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType()!);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            // Any struct counts here; Unity requires [Serializable] on custom structs.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) &&
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        internal static void Fill(object target, int depth = 0)
        {
            if (target == null || depth > MaxDepth) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.IsDefined(typeof(SerializeReference)) || f.GetValue(target) != null) continue;
                var value = NewValue(f.FieldType, depth);
                if (value != null) f.SetValue(target, value);
            }
        }

        private static object NewValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType()!, 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!IsSerializableClass(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            var value = Activator.CreateInstance(t, true);
            Fill(value, depth + 1);
            return value;
        }

        /// <summary>Copies the serialized fields of one object into another of the same type.</summary>
        internal static void Copy(object from, object to, Func<Object, Object> remap) => CopyFields(from, to, remap, 0);

        private static void CopyFields(object from, object to, Func<Object, Object> remap, int depth)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), remap, depth));
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object CopyValue(object value, Func<Object, Object> remap, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return remap(o);
                case string:
                    return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType()!, array.Length);
                    for (var i = 0; i < array.Length; i++)
                        copy.SetValue(CopyValue(array.GetValue(i), remap, depth), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(CopyValue(item, remap, depth));
                    return newList;
            }

            var type = value.GetType();
            if (depth > MaxDepth || !(IsSerializableClass(type) || (type.IsValueType && !type.IsPrimitive && !type.IsEnum && Fields(type).Length > 0)))
                return value;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, remap, depth + 1);
            return clone;
        }
    }
}

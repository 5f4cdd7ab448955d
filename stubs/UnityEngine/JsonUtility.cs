// Stand-in for UnityEngine.JsonUtility: JSON of the fields Unity's serializer keeps (public or [SerializeField] fields
// of [Serializable] types, arrays and lists of them; properties, object references and [SerializeReference] skipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            // Indented output uses Utf8JsonWriter's two-space indent, while Unity's prettyPrint
            // indents by four spaces.
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// A MonoBehaviour or ScriptableObject type is created with Activator like any other type,
        /// while Unity's FromJson throws an ArgumentException for new instances of those types.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using var document = JsonDocument.Parse(json);
            return (T)ReadObject(document.RootElement, typeof(T));
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (var f in SerializedDefaults.Fields(type))
                if (!f.IsDefined(typeof(SerializeReference)) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    yield return f;
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj));
            }

            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value)
        {
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    writer.WriteStringValue((string)value ?? "");
                    return;
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    return;
                case TypeCode.Single:
                    writer.WriteNumberValue((float)value);
                    return;
                case TypeCode.Double:
                    writer.WriteNumberValue((double)value);
                    return;
                case TypeCode.UInt64:
                    writer.WriteNumberValue((ulong)value);
                    return;
                case TypeCode.Char or TypeCode.Byte or TypeCode.SByte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 or TypeCode.UInt32 or TypeCode.Int64:
                    writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    return;
            }

            var element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (var item in (IEnumerable)value)
                        WriteValue(writer, element, item);
                writer.WriteEndArray();
                return;
            }

            WriteObject(writer, value ?? Activator.CreateInstance(type, true));
        }

        private static object ReadObject(JsonElement json, Type type)
        {
            var obj = Activator.CreateInstance(type, true);
            foreach (var f in Fields(type))
                if (json.TryGetProperty(f.Name, out var value))
                    f.SetValue(obj, ReadValue(value, f.FieldType));
            return obj;
        }

        private static object ReadValue(JsonElement json, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, json.GetInt64());
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    return json.GetString();
                case TypeCode.Boolean:
                    return json.GetBoolean();
                case TypeCode.Single:
                    return (float)json.GetDouble();
                case TypeCode.Double:
                    return json.GetDouble();
                case TypeCode.UInt64:
                    return json.GetUInt64();
                case TypeCode.Char or TypeCode.Byte or TypeCode.SByte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 or TypeCode.UInt32 or TypeCode.Int64:
                    return Convert.ChangeType(json.GetInt64(), type, CultureInfo.InvariantCulture);
            }

            var element = ElementType(type);
            if (element == null) return ReadObject(json, type);
            var items = new List<object>();
            foreach (var item in json.EnumerateArray())
                items.Add(ReadValue(item, element));
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }

            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(item);
            return list;
        }

        private static Type ElementType(Type type) =>
            type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
            : null;
    }
}

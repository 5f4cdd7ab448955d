// Stand-in for UnityEngine.Debug: the log goes to the console; draw calls have no screen to draw on.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        /// <summary>
        /// The context is dropped, and plain messages get no call stack, unlike Unity, whose
        /// console entry links to the context object and records the stack.
        /// </summary>
        private static void Write(LogType type, object message, Object context)
        {
            var text = message?.ToString() ?? "Null";
            var line = type == LogType.Log ? text : $"{type}: {text}";
            if (type == LogType.Log) Console.Out.WriteLine(line);
            else Console.Error.WriteLine(line);
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }
}

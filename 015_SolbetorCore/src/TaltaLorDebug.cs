/*
 * Writes Unity console messages prefixed with the caller object's type name and the calling
 * method's name, which is found from the stack trace. Log, LogWarning and LogError differ only in
 * the log level they use.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Solbetor.Editors;

namespace Solbetor.Core
{
    public static class TaltaLorDebug
    {
        public static void Log(object callerInstance, string message = "")
        {
            string instanceName = callerInstance.GetType().Name;
            string methodName = GetCallingMethodName();

            // Adds ": " only when a message is given, so an empty message prints just
            // "Type.Method".
            if (!message.Equals(""))
                methodName += ": ";

            UnityEngine.Debug.Log($"{instanceName}.{methodName}{message}");
        }
        public static void LogWarning(object callerInstance, string message = "")
        {
            string instanceName = callerInstance.GetType().Name;
            string methodName = GetCallingMethodName();

            if (!message.Equals(""))
                methodName += ": ";

            UnityEngine.Debug.LogWarning($"{instanceName}.{methodName}{message}");
        }
        public static void LogError(object callerInstance, string message = "")
        {
            string instanceName = callerInstance.GetType().Name;
            string methodName = GetCallingMethodName();

            if (!message.Equals(""))
                methodName += ": ";

            UnityEngine.Debug.LogError($"{instanceName}.{methodName}{message}");
        }
        static string GetCallingMethodName()
        {
            // Frame 0 is this method, frame 1 is the public Log method, and frame 2 is its caller.
            // This only works when GetCallingMethodName is called directly from those methods.
            MethodBase method = new StackTrace().GetFrame(2)?.GetMethod();

            // Coroutine bodies run in a MoveNext method of a nested type whose name holds the
            // source method in angle brackets. For example, "<Spawn>d__3" gives "Spawn". If there
            // are no brackets, "Coroutine" is returned.
            if (method?.Name == "MoveNext")
            {
                string fullTypeName = method.DeclaringType?.Name;

                if (!string.IsNullOrEmpty(fullTypeName))
                {
                    int start = fullTypeName.IndexOf('<');
                    int end = fullTypeName.IndexOf('>');
                    if (start >= 0 && end > start)
                    {
                        return fullTypeName.Substring(start + 1, end - start - 1);
                    }
                }
                return "Coroutine";
            }

            return method?.Name ?? "UnknownMethod";
        }
    }
}

/*
 * Converts identifier-style names into readable or PascalCase text and encodes strings to bytes.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorStringHelper
    {
        public static string SplitPascalCase(string input)
        {
            // Spaces go between lower and upper case, and before an uppercase letter followed by
            // lowercase, so "HTTPServerName" becomes "HTTP Server Name".
            return Regex.Replace(input, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        public static byte[] ToAsciiBytes(string input)
        {
            // ASCII 인코딩을 사용하여 string을 byte[]로 변환
            return Encoding.ASCII.GetBytes(input);
        }

        public static byte[] ToUtf8Bytes(string input)
        {
            // UTF-8 인코딩을 사용하여 string을 byte[]로 변환
            return Encoding.UTF8.GetBytes(input);
        }

        public static string VariableToPascalCase(string name)
        {
            name = name.TrimStart('_');
            // After leading underscores go, "_hp" yields "Hp"; an all-underscore name ends empty.
            if (name.Length > 0) name = char.ToUpper(name[0]) + name.Substring(1);
            return name;
        }
    }
}

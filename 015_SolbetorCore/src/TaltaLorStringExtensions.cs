using System.Globalization;
using System.Text.RegularExpressions;

namespace Solbetor.Core
{
    public static class TaltaLorStringExtensions
    {
        /// <summary>
        /// 문자열을 읽기 쉽게 변환 (첫 글자 대문자 + 대문자 앞에 공백)
        /// </summary>
        public static string ExtToReadable(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // 대문자 앞에 공백 삽입 (첫 글자 제외)
            string spaced = Regex.Replace(value, "(?<!^)([A-Z])", " $1");

            // 첫 글자는 무조건 대문자
            return char.ToUpper(spaced[0]) + spaced.Substring(1).ToLower();
        }

        /// <summary>
        /// snake_case로 변환 (대문자는 소문자로, 대문자 앞에 언더스코어)
        /// </summary>
        public static string ExtToSnakeCase(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // For example, "PlayerHealth" becomes "player_health". No underscore is added before
            // the first letter.
            return Regex.Replace(value, "(?<!^)([A-Z])", "_$1").ToLower();
        }

        public static string ExtToTitleCase(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Uses the invariant culture so the result does not change with the device locale.
            return char.ToUpper(value[0], CultureInfo.InvariantCulture) + value.Substring(1, value.Length - 1).ToLower(CultureInfo.InvariantCulture);
        }

        public static string ExtGetLastPart(this string value, char separator = '.')
        {
            if (string.IsNullOrEmpty(value))
                return value;

            int lastIndex = value.LastIndexOf(separator);
            if (lastIndex < 0)
                return value;

            // For example, "a.b.c" gives "c". A trailing separator gives an empty string.
            return value.Substring(lastIndex + 1, value.Length - lastIndex - 1);
        }
    }
}

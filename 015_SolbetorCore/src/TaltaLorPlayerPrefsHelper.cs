/*
 * Each overload is chosen by the static type of its value or default, so a literal 1 reaches the
 * int store and 1f the float store; read a key with the same type it was written with.
 */
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Reads and writes settings through PlayerPrefs; bool is kept as int 0/1.
    /// </summary>
    public static class TaltaLorPlayerPrefsHelper
    {
        public static void SetParameter(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static void SetParameter(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static void SetParameter(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetParameter(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static string GetParameter(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static float GetParameter(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static int GetParameter(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static bool GetParameter(string key, bool defaultValue)
        {
            // Any nonzero stored int reads as true, so a key set to 5 by the int overload gives
            // true; a missing key returns defaultValue through its 0 or 1 form.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }
    }
}

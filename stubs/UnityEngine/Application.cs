// Stand-in for UnityEngine.Application: paths beside the program, the system language, quit.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;
        private static SystemLanguage? _systemLanguage;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>A folder beside the program unless the Player or a test sets another; it exists, as Unity's does.</summary>
        public static string persistentDataPath
        {
            get
            {
                _persistentDataPath ??= Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set => _persistentDataPath = value;
        }

        /// <summary>The language of the machine's culture; the Player or a test may set another.</summary>
        public static SystemLanguage systemLanguage
        {
            get => _systemLanguage ??= FromCulture(CultureInfo.CurrentUICulture);
            set => _systemLanguage = value;
        }

        /// <summary>
        /// Fixed values in this stub, whatever machine runs it; Unity reports the real play, editor
        /// and focus state, platform and engine version.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string unityVersion => "6000.0";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit; the Player stops running frames once it is.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Lifecycle.Broadcast("OnApplicationQuit");
        }

        /// <summary>
        /// This stub only logs the URL; Unity hands it to the system to open, such as in the
        /// default browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"OpenURL: {url}");

        internal static void Reset()
        {
            QuitRequested = false;
        }

        private static SystemLanguage FromCulture(CultureInfo culture)
        {
            for (var c = culture; !string.IsNullOrEmpty(c.Name); c = c.Parent)
                if (Enum.TryParse<SystemLanguage>(c.EnglishName.Split(' ')[0], out var language))
                    return language;
            return SystemLanguage.English;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Hindi
    }
}

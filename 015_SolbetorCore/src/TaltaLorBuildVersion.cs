/*
 * Produces a display string for the build version. GetBuildVersion passes the string to its
 * callback on the coroutine's first step. In the editor the string is the platform label plus the
 * template filled with 0.0.0 and today's date. In a player it is the platform label plus the
 * contents of version.txt in StreamingAssets when that file exists, and otherwise the filled
 * template with no platform label.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Solbetor.Core
{
    public static class TaltaLorBuildVersion
    {
        /// <summary>
        /// {0} takes the version number and {1} the date as year.month.day, so version 1.2.0 gives
        /// "Version - 1.2.0 (" followed by that date and ")".
        /// </summary>
        private const string BlankVersion = "Version - {0} ({1:yyyy.MM.dd})";
        private const string BlankVersionNumber = "0.0.0";

        /// <summary>
        /// Uses the current local time, so the date is when the string is built, not when the build
        /// was made.
        /// </summary>
        public static string BuildVersion(string version) =>
            string.Format(BlankVersion, version, DateTime.Now);

        private static string GetVersionFilename() =>
            "version.txt";

        public static string GetVersionFilePath() =>
            Path.Combine(Application.streamingAssetsPath, GetVersionFilename());

        private static IEnumerator LoadVersionWeb(Action<string> onLoaded)
        {
            var path = GetVersionFilePath();

            using var request = UnityWebRequest.Get(path);

            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                onLoaded?.Invoke(BuildVersion(BlankVersionNumber));
                yield break;
            }

            onLoaded?.Invoke(request.downloadHandler.text);
        }

        /// <summary>
        /// Although this is an iterator, the callback runs on the first MoveNext, so StartCoroutine
        /// delivers the value immediately.
        /// </summary>
        public static IEnumerator GetBuildVersion(Action<string> callback)
        {
            callback(GetUnityVersion());
            yield break;
        }

        private static string GetUnityVersion()
        {
            if (Application.isEditor)
            {
                return $"{GetPlatform()} {BuildVersion(BlankVersionNumber)}";
            }

            var path = GetVersionFilePath();

            // When the file is missing, the fallback string carries no platform prefix, unlike the
            // editor string.
            if (File.Exists(path))
                return $"{GetPlatform()} {File.ReadAllText(path)}";

            return BuildVersion(BlankVersionNumber);
        }

        /// <summary>
        /// Only Windows and macOS get a label; on other platforms the empty label leaves a leading
        /// space in the combined string.
        /// </summary>
        private static string GetPlatform()
        {
            return Application.platform switch
            {
                RuntimePlatform.WindowsEditor => "Win",
                RuntimePlatform.WindowsPlayer => "Win",
                RuntimePlatform.OSXEditor     => "Mac",
                RuntimePlatform.OSXPlayer     => "Mac",
                _                         => ""
            };
        }
    }
}

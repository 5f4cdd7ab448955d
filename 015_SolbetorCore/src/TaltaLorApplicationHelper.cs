using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Application-level calls: quit, open a URL, pause by time scale, cursor visibility and the
    /// unscaled frame rate.
    /// </summary>
    public static class TaltaLorApplicationHelper
    {
        /// <summary>
        /// In a build this quits the player. The editor's play mode has no stop call outside the
        /// editor assembly, so only Application.Quit is used.
        /// </summary>
        public static void QuitBuildAndEditor()
        {
            Application.Quit();
        }

        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        public static void PauseByTimeScale()
        {
            Time.timeScale = 0f;
        }

        public static void ResumeByTimeScale()
        {
            Time.timeScale = 1f;
        }

        /// <summary>
        /// A hidden cursor is also locked to the centre of the window.
        /// </summary>
        public static void HideCursor()
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        public static void ShowCursor()
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public static void CursorVisible(bool value)
        {
            if (value)
                ShowCursor();
            else
                HideCursor();
        }

        /// <summary>
        /// Frames per second of the last frame in real time, so a time scale of zero does not
        /// change it. Before the first frame, when the delta is zero, this returns 0.
        /// </summary>
        public static int GetUnscaledFps()
        {
            float delta = Time.unscaledDeltaTime;
            return delta > 0f ? Mathf.RoundToInt(1f / delta) : 0;
        }

        /// <summary>
        /// True only in the editor while not playing.
        /// </summary>
        public static bool IsEditMode()
        {
            return Application.isEditor && !Application.isPlaying;
        }
    }
}

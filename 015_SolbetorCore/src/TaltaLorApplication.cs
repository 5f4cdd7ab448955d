/*
 * Holds the one ITaltaLorApplication for the process. Register accepts exactly one non-null
 * instance and throws on a second call, and Current throws until then. IsSceneMatch does an
 * ordinal, case-sensitive prefix test on the active scene name, so "Menu" matches "Menu_Main" but
 * not "menu_main".
 */
using System;
using UnityEngine.SceneManagement;

namespace Solbetor.Core
{
    public static class TaltaLorApplication
    {
        private static ITaltaLorApplication _current;

        public static ITaltaLorApplication Current
        {
            get => _current ?? throw new InvalidOperationException("TaltaLorApplication is not initialized.");
        }

        public static bool IsInitialized => _current != null;

        public static void Register(ITaltaLorApplication application)
        {
            if (_current != null)
                throw new InvalidOperationException("Application already registered");

            _current = application ?? throw new ArgumentNullException(nameof(application));
        }
        
        public static bool IsSceneMatch(string scenePrefix)
        {
            return SceneManager.GetActiveScene().name.StartsWith(scenePrefix, StringComparison.Ordinal);
        }
    }
}

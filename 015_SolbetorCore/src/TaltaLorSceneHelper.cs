using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Solbetor.Core
{
    public static class TaltaLorSceneHelper
    {
        /// <summary>
        /// Scene names for dropdowns. Only the active scene's name is known at run time; a scene
        /// without a name gives an empty list.
        /// </summary>
        public static IEnumerable<string> GetListScenes()
        {
            string activeName = SceneManager.GetActiveScene().name;
            if (!string.IsNullOrEmpty(activeName))
                yield return activeName;
        }
    }
}

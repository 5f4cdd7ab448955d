/*
 * Matches scene names against case-insensitive regex patterns and runs bootstrap objects for a
 * scene. Prefabs are instantiated into the scene first, and the new instance is what gets
 * executed. Other assets are executed directly. Execution dispatches on the bootstrap interfaces
 * the object implements, plus the before-load or after-load phase flag.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Solbetor.Core;

namespace Solbetor.Common
{
    public static class TaltaLorSceneBootstrapUtility
    {
        public const string DefaultBeforeSceneRegex = "^Game";
        public const string DefaultAfterSceneRegex = @"^Game \(Level \d+\)$";

        /// <summary>
        /// A null or empty pattern matches every scene.
        /// </summary>
        public static bool MatchesScenePatterns(Scene scene, string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
                return true;

            return Regex.IsMatch(scene.name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// A single matching pattern is enough. For example, "Game (Level 3)" matches both default
        /// patterns, while "game menu" matches only the before-load default, thanks to IgnoreCase.
        /// </summary>
        public static bool MatchesScenePatterns(Scene scene, string[] patterns)
        {
            if (patterns == null || patterns.Length == 0)
                return true;

            foreach (var pattern in patterns)
            {
                if (MatchesScenePatterns(scene, pattern))
                    return true;
            }

            return false;
        }

        public static void SpawnObjects(Object[] objects, Scene scene, bool beforeLoad)
        {
            foreach (var obj in objects)
            {
                // Null entries in the object list are skipped.
                if (obj == null)
                    continue;

                if (obj is GameObject prefab)
                    ExecuteBootstrap(SceneSpawnGameObject(scene, prefab), scene, beforeLoad);
                else
                    ExecuteBootstrap(obj, scene, beforeLoad);
            }
        }

        public static GameObject SceneSpawnGameObject(Scene scene, GameObject prefab)
        {
            var go = (GameObject)Object.Instantiate(prefab, scene);
            // The instance takes the prefab's name, without the "(Clone)" suffix that Unity adds.
            go.name = prefab.name;
            return go;
        }

        /// <summary>
        /// The general interface runs first, then the phase-specific one. An object implementing
        /// both gets both calls, in that order.
        /// </summary>
        private static void ExecuteBootstrap(Object obj, Scene scene, bool beforeLoad)
        {
            if (obj is ITaltaLorSceneBootstrap bootstrap)
                bootstrap.SceneBootstrapExecute(scene);

            if (beforeLoad)
            {
                if (obj is ITaltaLorSceneBootstrapBeforeLoad bootstrapBeforeLoad)
                    bootstrapBeforeLoad.SceneBootstrapExecuteBeforeLoad(scene);
            }
            else
            {
                if (obj is ITaltaLorSceneBootstrapAfterLoad bootstrapAfterLoad)
                    bootstrapAfterLoad.SceneBootstrapExecuteAfterLoad(scene);
            }
        }
    }
}

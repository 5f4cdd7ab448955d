/*
 * Checks in the editor that every saveable in the open scenes, inactive ones included, has a
 * non-blank Save ID that no other saveable shares. Each problem is logged as an error attached to
 * the offending object. The method returns true only when no problem was found, and GetPath
 * supplies the hierarchy path used in the messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Solbetor.SaveSystem.Editor
{
    public static class SsSaveIdEditorUtility
    {
        public static bool ValidateScene()
        {
            SsSaveableMono[] objects =
                Object.FindObjectsByType<SsSaveableMono>(
                    FindObjectsInactive.Include,
                    FindObjectsSortMode.None);

            // Maps each ID to the first object seen with it, so later holders are reported against
            // that first one; three objects sharing one ID give two errors.
            var seenIds = new Dictionary<string, SsSaveableMono>();

            bool valid = true;

            foreach (SsSaveableMono saveable in objects)
            {
                if (string.IsNullOrWhiteSpace(saveable.Id))
                {
                    Debug.LogError(
                        $"Saveable '{GetPath(saveable)}' has empty Save ID.",
                        saveable);

                    valid = false;
                    // Blank IDs never enter the map, so several blank objects are not also
                    // reported as duplicates of each other.
                    continue;
                }

                if (seenIds.TryGetValue(saveable.Id, out SsSaveableMono original))
                {
                    Debug.LogError(
                        $"Duplicate Save ID '{saveable.Id}'.\n" +
                        $"Object 1: {GetPath(original)}\n" +
                        $"Object 2: {GetPath(saveable)}",
                        saveable);

                    valid = false;
                    continue;
                }

                seenIds.Add(saveable.Id, saveable);
            }

            if (valid)
            {
                Debug.Log(
                    $"Save ID validation passed. " +
                    $"Validated {objects.Length} objects.");
            }

            return valid;
        }

        /// <summary>
        /// Walks from the object up to its root, putting each parent's name in front, so "Door"
        /// under "Level" yields "Level/Door".
        /// </summary>
        private static string GetPath(SsSaveableMono saveable)
        {
            Transform current = saveable.transform;
            string path = current.name;

            while (current.parent != null)
            {
                current = current.parent;
                path = current.name + "/" + path;
            }

            return path;
        }
    }
}

/*
 * Helpers for Transform hierarchies: they tell scene objects from prefab assets by their scene,
 * destroy children, build a name path to the root, search ancestors and descendants, and find a
 * named child or create it from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Solbetor.Core
{
    public static class TaltaLorTransformExtensions
    {
        public static bool ExtIsSceneObject(this Transform transform)
        {
            // Prefab assets have no valid scene, so this is false for them and ExtIsPrefabAsset is
            // true.
            return transform != null && transform.gameObject.scene.IsValid();
        }

        /// <summary>
        /// Destroys every child at the end of the frame.
        /// </summary>
        public static void Clear(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                // Destroy defers removal, so the enumeration sees every child and childCount stays
                // the same until the frame ends.
                Object.Destroy(child.gameObject);
            }
        }

        public static bool ExtIsPrefabAsset(this Transform transform)
        {
            return transform != null && !transform.gameObject.scene.IsValid();
        }

        public static string ExtParentNames(this Transform transform, string separator = " / ", bool separatorIsFirst = true)
        {
            List<string> nameList = new List<string>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                nameList.Add(t.name);
            }
            nameList.Reverse();

            // The path runs from the root: for Root > Arm > Hand the result is "/ Root / Arm /
            // Hand", because TrimStart drops the separator's leading space. With separatorIsFirst
            // false the result is "Root / Arm / Hand".
            return ((separatorIsFirst ? separator : "") + string.Join(separator, nameList)).TrimStart();
        }

        public static T ExtFindComponentInParent<T>(this Transform transform) where T : Component
        {
            // Starts at the parent, unlike Unity's GetComponentInParent, so the transform's own
            // components are skipped; returns null if no ancestor has a T.
            Transform t = transform.parent;
            while (t != null)
            {
                T comp = t.GetComponent<T>();
                if (comp != null)
                    return comp;

                t = t.parent;
            }
            return null;
        }

        public static T ExtFindOrCreate<T>(this Transform parent, T prefab) where T : Component
        {
            string targetName = prefab.name;
            // Find with a plain name checks direct children only; an existing child without a T
            // returns null rather than a new instance.
            Transform child = parent.Find(targetName);
            if (child != null)
                return child.GetComponent<T>();

            T instance = Object.Instantiate(prefab, parent);
            // Instantiate appends "(Clone)"; restoring the prefab name lets the next call find
            // this instance.
            instance.name = targetName;
            return instance;                
        }

        public static Transform ExtFindBoneRecursive(this Transform parent, string boneName)
        {
            // Searches depth-first, starting with the given transform itself; the first match in
            // child order wins, and null is returned if there is none.
            if (parent.name == boneName)
                return parent;

            foreach (Transform child in parent)
            {
                Transform path = child.ExtFindBoneRecursive(boneName);
                if (path != null)
                    return path;
            }
            return null;
        }
    }
}

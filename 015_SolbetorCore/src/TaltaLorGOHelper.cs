/*
 * Extension method that creates a named child GameObject under parent and returns a component of
 * type T from it.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorGoHelper
    {
        public static T CreateGo<T>(this Transform parent, string goName, bool worldPositionStays = false) where T : Component
        {
            var newGo = new GameObject(goName);
            newGo.transform.SetParent(parent, worldPositionStays);
            // Every GameObject already has a Transform, so it is returned rather than added.
            if (typeof(T) == typeof(Transform))
                return newGo.transform as T;
            else
                return newGo.AddComponent<T>();
        }
    }
}

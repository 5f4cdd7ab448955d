/*
 * Returns the first component assignable to T on any active GameObject with the given tag, or null
 * if there is none. T may be an interface, since only a class constraint applies.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorFindHelper
    {
        public static T FindTaggedComponent<T>(string tag) where T : class
        {
            // An empty or null tag returns null before Unity is asked to look anything up.
            if (string.IsNullOrEmpty(tag)) return null;

            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag);

            foreach (GameObject obj in taggedObjects)
            {
                Component[] components = obj.GetComponents<Component>();

                foreach (var c in components)
                {
                    if (c is T found) return found;
                }
            }

            return null;
        }
    }
}

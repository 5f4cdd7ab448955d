/*
 * Finds the index of the first GameObject in a list whose name matches, either exactly or after
 * stripping the suffix Unity adds on Instantiate. Both methods return -1 for a null list, an empty
 * name or no match, and both skip null entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorGameObjectListExtensions
    {
        public static int ExtIndexOfByName(this List<GameObject> list, string name, bool ignoreCase = false)
        {
            if (list == null || string.IsNullOrEmpty(name))
                return -1;

            for (int i = 0; i < list.Count; i++)
            {
                var go = list[i];
                // Unity's overloaded null check also skips entries whose objects were destroyed.
                if (go == null)
                    continue;

                if (ignoreCase)
                {
                    if (string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase))
                        return i;
                }
                else
                {
                    if (go.name == name)
                        return i;
                }
            }

            return -1;
        }

        public static int ExtIndexOfByCloneCleanedName(this List<GameObject> list, string prefabName, bool ignoreCase = false)
        {
            if (list == null || string.IsNullOrEmpty(prefabName))
                return -1;

            for (int i = 0; i < list.Count; i++)
            {
                var go = list[i];
                if (go == null) continue;

                // Every "(Clone)" is removed and the ends are trimmed: "Enemy (Clone)" becomes
                // "Enemy", and "Enemy(Clone)(Clone)" also becomes "Enemy".
                string cleaned = go.name.Replace("(Clone)", "").Trim();

                if (ignoreCase)
                {
                    if (string.Equals(cleaned, prefabName, StringComparison.OrdinalIgnoreCase))
                        return i;
                }
                else
                {
                    if (cleaned == prefabName)
                        return i;
                }
            }

            return -1;
        }
    }
}

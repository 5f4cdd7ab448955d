/*
 * Exposes layer names as Odin Inspector dropdown items and as a string array; both come back
 * empty.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace Solbetor.Core {
    public static class TaltaLorGameLayersExt {
        public static IEnumerable<ValueDropdownItem<int>> GetLayerNameAsDropdown()
        {
            // Ends the iterator immediately, so any dropdown built from it lists no entries.
            yield break;
        }

        public static string[] GetLayerNames()
        {
            return new string[] { };
        }
    }
}

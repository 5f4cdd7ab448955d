/*
 * Static helper that offers game layer names in two shapes: a plain string array and Odin
 * Inspector dropdown items carrying int values.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace Solbetor.Core
{
    public static class TaltaLorGameLayersHelper   
    {     
        public static IEnumerable<ValueDropdownItem<int>> GetLayerNameAsDropdown()
        {
            yield break;
        }

        public static string[] GetLayerNames()
        {
            return new string[] { };
        }
    }
}

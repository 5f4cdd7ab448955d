using System.Collections.Generic;
using UnityEngine.Scripting;

namespace Unity.ProjectSettings
{
    /// <summary>
    /// Code decorator to constants and static mappings to index instances of Navmesh settings
    /// </summary>
    [Preserve]
    public static class GameNavMesh
    {
        /// <summary>
        /// This value is the key in both maps below, so changing it means changing NameToId and
        /// IdToName together or the two lookups will disagree.
        /// </summary>
        public const int Humanoid = 0;
        
        /// <summary>
        /// 1-Form mapping for NavmeshBuildSettings
        /// </summary>
        [Preserve]
        public static readonly Dictionary<string, int> NameToId = new()
        {
            {"Humanoid", Humanoid},
        };

        /// <summary>
        /// 2-Form mapping for NavmeshBuildSettings
        /// </summary>
        [Preserve]
        public static readonly Dictionary<int, string> IdToName = new()
        {
            {Humanoid, "Humanoid"},
        };
    }
}

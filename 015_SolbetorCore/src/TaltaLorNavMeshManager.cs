/*
 * Builds one runtime NavMeshSurface per agent type at Awake. Agent type ids and names come by
 * reflection from the static IdToName and NameToId fields of a GameNavMesh type found among the
 * loaded assemblies. Each map is loaded once and cached, including the empty map returned after a
 * lookup failure, so later calls never retry. Each surface is a child object that copies the
 * template surface's settings and gets its own agentTypeID, and ReBuildAll bakes every surface
 * created this way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.AI.Navigation;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorNavMeshManager : TaltaLorMonoBehaviour, ITaltaLorNavMeshProvider
    {
        [SerializeField]
        private bool _autoBuildOnAwake = true;

        [SerializeField]
        private NavMeshSurface _settingSurface;

        /// <summary>
        /// Filled only in Awake; with auto build off or no template assigned, it stays empty and
        /// ReBuildAll does nothing.
        /// </summary>
        private readonly List<NavMeshSurface> _surfaces = new();

        /// <summary>
        /// Null means not yet loaded. Once set, the same instance is returned: the reflected static
        /// dictionary itself, so changes made to it reach the source type.
        /// </summary>
        private Dictionary<string, int> _nameToId;
        private Dictionary<int, string> _idToName;

        private void Awake()
        {
            if (!_autoBuildOnAwake)
            {
                return;
            }
            if (_settingSurface == null)
            {
                Debug.LogError("TaltaLorNavMeshManager: Setting Surface is not assigned!");
                return;
            }

            // Keys are copied to a list before the loop. With IdToName {0: "Humanoid", 1:
            // "Small"}, this creates children NavMeshSurface_Humanoid and NavMeshSurface_Small
            // with agentTypeID 0 and 1.
            var allIds = GetIdToName().Keys.ToList();

            foreach (var agentId in allIds)
            {
                var surfaceObject = new GameObject("NavMeshSurface_" + GetIdToName()[agentId]);
                surfaceObject.transform.SetParent(transform);
                // The identity local transform keeps the copied center and size relative to the
                // manager's own transform.
                surfaceObject.transform.localPosition = Vector3.zero;
                surfaceObject.transform.localRotation = Quaternion.identity;
                surfaceObject.transform.localScale = Vector3.one;

                var surface = surfaceObject.AddComponent<NavMeshSurface>();

                CopySurfaceSettings(_settingSurface, surface);
                surface.agentTypeID = agentId;
                _surfaces.Add(surface);
            }

            ReBuildAll();
        }

        /// <summary>
        /// Copies collection, voxel, tile, bounds and filtering settings plus the template's
        /// navMeshData reference; agentTypeID is left for the caller to set.
        /// </summary>
        private void CopySurfaceSettings(NavMeshSurface source, NavMeshSurface target)
        {
            target.collectObjects = source.collectObjects;
            target.useGeometry = source.useGeometry;
            target.overrideTileSize = source.overrideTileSize;
            target.tileSize = source.tileSize;
            target.overrideVoxelSize = source.overrideVoxelSize;
            target.voxelSize = source.voxelSize;
            target.layerMask = source.layerMask;
            target.ignoreNavMeshAgent = source.ignoreNavMeshAgent;
            target.ignoreNavMeshObstacle = source.ignoreNavMeshObstacle;
            target.center = source.center;
            target.size = source.size;
            target.navMeshData = source.navMeshData;
            target.buildHeightMesh = source.buildHeightMesh;
            target.collectObjects = source.collectObjects;
        }

        public void ReBuildAll()
        {
            foreach (var surface in _surfaces)
            {
                surface.BuildNavMesh();
            }
        }

        public Dictionary<string, int> GetNameToId()
        {
            if (_nameToId != null)
            {
                return _nameToId;
            }

            _nameToId = LoadGameNavMeshNameToId();
            return _nameToId;
        }

        public Dictionary<int, string> GetIdToName()
        {
            if (_idToName != null)
            {
                return _idToName;
            }

            _idToName = LoadGameNavMeshIdToName();
            return _idToName;
        }

        private Dictionary<int, string> LoadGameNavMeshIdToName()
        {
            // Every failure logs an error and returns a new empty map, which the caller caches;
            // Awake then creates no surfaces.
            var type = GetGameNavMeshType();
            if (type == null)
            {
                Debug.LogError("Type Unity.ProjectSettings.GameNavMesh not found in any loaded assembly!");
                return new Dictionary<int, string>();
            }

            var field = type.GetField("IdToName", BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Debug.LogError("Field IdToName not found!");
                return new Dictionary<int, string>();
            }

            var value = field.GetValue(null) as Dictionary<int, string>;
            if (value == null)
            {
                Debug.LogError("Failed to cast IdToName to Dictionary<int, string>!");
                return new Dictionary<int, string>();
            }

            return value;
        }

        private Dictionary<string, int> LoadGameNavMeshNameToId()
        {
            var type = GetGameNavMeshType();
            if (type == null)
            {
                Debug.LogError("Type Unity.ProjectSettings.GameNavMesh not found in any loaded assembly!");
                return new Dictionary<string, int>();
            }

            var field = type.GetField("NameToId", BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Debug.LogError("Field NameToId not found!");
                return new Dictionary<string, int>();
            }

            var value = field.GetValue(null) as Dictionary<string, int>;
            if (value == null)
            {
                Debug.LogError("Failed to cast IdToName to Dictionary<string, int>!");
                return new Dictionary<string, int>();
            }

            return value;
        }

        /// <summary>
        /// Tries the assembly-qualified name first, then scans every loaded assembly and returns
        /// the first match, or null when none has the type. The result is not cached here, but each
        /// map loader calls it only once because of the caching upstream.
        /// </summary>
        private static Type GetGameNavMeshType()
        {
            var type = Type.GetType(
                "Unity.ProjectSettings.GameNavMesh, Unity.ProjectSettings",
                false
            );

            if (type != null)
            {
                return type;
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(
                    "Unity.ProjectSettings.GameNavMesh",
                    false
                );

                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}

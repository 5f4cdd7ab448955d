// Stand-in for Unity.AI.Navigation.NavMeshSurface: build settings held as values; BuildNavMesh makes its NavMeshData.
using UnityEngine;
using UnityEngine.AI;

namespace Unity.AI.Navigation
{
    public enum CollectObjects
    {
        All = 0
    }

    public class NavMeshSurface : MonoBehaviour
    {
        [SerializeField] private int _agentTypeID;
        [SerializeField] private CollectObjects _collectObjects = CollectObjects.All;
        [SerializeField] private Vector3 _size = new Vector3(10f, 10f, 10f);
        [SerializeField] private Vector3 _center = new Vector3(0f, 2f, 0f);
        [SerializeField] private LayerMask _layerMask = ~0;
        [SerializeField] private NavMeshCollectGeometry _useGeometry = NavMeshCollectGeometry.RenderMeshes;
        [SerializeField] private bool _ignoreNavMeshAgent = true;
        [SerializeField] private bool _ignoreNavMeshObstacle = true;
        [SerializeField] private bool _overrideTileSize;
        [SerializeField] private int _tileSize = 256;
        [SerializeField] private bool _overrideVoxelSize;
        [SerializeField] private float _voxelSize;
        [SerializeField] private bool _buildHeightMesh;
        [SerializeField] private NavMeshData _navMeshData;

        public int agentTypeID { get => _agentTypeID; set => _agentTypeID = value; }
        public CollectObjects collectObjects { get => _collectObjects; set => _collectObjects = value; }
        public Vector3 size { get => _size; set => _size = value; }
        public Vector3 center { get => _center; set => _center = value; }
        public LayerMask layerMask { get => _layerMask; set => _layerMask = value; }
        public NavMeshCollectGeometry useGeometry { get => _useGeometry; set => _useGeometry = value; }
        public bool ignoreNavMeshAgent { get => _ignoreNavMeshAgent; set => _ignoreNavMeshAgent = value; }
        public bool ignoreNavMeshObstacle { get => _ignoreNavMeshObstacle; set => _ignoreNavMeshObstacle = value; }
        public bool overrideTileSize { get => _overrideTileSize; set => _overrideTileSize = value; }
        public int tileSize { get => _tileSize; set => _tileSize = value; }
        public bool overrideVoxelSize { get => _overrideVoxelSize; set => _overrideVoxelSize = value; }
        public float voxelSize { get => _voxelSize; set => _voxelSize = value; }
        public bool buildHeightMesh { get => _buildHeightMesh; set => _buildHeightMesh = value; }
        public NavMeshData navMeshData { get => _navMeshData; set => _navMeshData = value; }

        /// <summary>Bakes a new NavMeshData for this surface's agent type (the stand-in's world is walkable everywhere).</summary>
        public void BuildNavMesh()
        {
            // Ignores every build setting and collects no geometry; it only replaces the field, so
            // the data is never added to the NavMesh. The public NavMeshSurface bakes the
            // collected sources and, while enabled, removes its old data and adds the new.
            _navMeshData = new NavMeshData(_agentTypeID) { name = gameObject.name };
        }
    }
}

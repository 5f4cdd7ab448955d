// Stand-in for UnityEngine.AI.NavMesh queries: the whole world is walkable, so samples hit in place and paths are straight.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Area 0 ("Walkable") is the only area; a mask without it finds nothing.</summary>
        private const int WalkableMask = 1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            if ((areaMask & WalkableMask) == 0 || maxDistance < 0f) return false;
            hit = new NavMeshHit
            {
                position = sourcePosition
            };
            return true;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, NavMeshQueryFilter filter) =>
            SamplePosition(sourcePosition, out hit, maxDistance, filter.areaMask);

        // The whole world is walkable, so the mesh has no edge to find.
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = default;
            return false;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, NavMeshQueryFilter filter) =>
            FindClosestEdge(sourcePosition, out hit, filter.areaMask);

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if ((areaMask & WalkableMask) == 0)
            {
                path.Set(NavMeshPathStatus.PathInvalid);
                return false;
            }

            path.Set(NavMeshPathStatus.PathComplete, sourcePosition, targetPosition);
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, NavMeshQueryFilter filter, NavMeshPath path) =>
            CalculatePath(sourcePosition, targetPosition, filter.areaMask, path);
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public struct NavMeshQueryFilter
    {
        public int agentTypeID { get; set; }
        public int areaMask { get; set; }
    }
}

// Stand-in for UnityEngine.AI.NavMeshData (what a NavMeshSurface bakes) and NavMeshCollectGeometry.
namespace UnityEngine.AI
{
    public sealed class NavMeshData : Object
    {
        public NavMeshData()
        {
        }

        public NavMeshData(int agentTypeID) { }
    }

    public enum NavMeshCollectGeometry
    {
        RenderMeshes = 0
    }
}

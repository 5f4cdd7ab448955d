// Stand-in for UnityEngine.AI.NavMeshData (what a NavMeshSurface bakes) and NavMeshCollectGeometry.
namespace UnityEngine.AI
{
    public sealed class NavMeshData : Object
    {
        public NavMeshData()
        {
        }

        public NavMeshData(int agentTypeID) => AgentTypeId = agentTypeID;

        internal int AgentTypeId { get; }
    }

    public enum NavMeshCollectGeometry
    {
        RenderMeshes = 0
    }
}

// Stand-in for UnityEngine.AI.NavMeshPath: the corners and status NavMesh.CalculatePath leaves in it.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        private Vector3[] _corners = Array.Empty<Vector3>();

        public NavMeshPath()
        {
        }

        /// <summary>A copy of the corners, start first.</summary>
        public Vector3[] corners => (Vector3[])_corners.Clone();

        public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;

        internal void Set(NavMeshPathStatus pathStatus, params Vector3[] points)
        {
            status = pathStatus;
            _corners = points;
        }
    }
}

/*
 * Computes NavMesh paths for one agent type. TryCalcPath wraps Unity's path query and accepts only
 * complete paths. TryCalcPatrolPath reads the entity's patrol route, patrol index, agent type and
 * cached NavMeshPath, snaps the current patrol point onto the NavMesh, and copies the resulting
 * corners into the entity's corner list.
 */
using System;
using Atomic.Entities;
using UnityEngine;
using UnityEngine.AI;

namespace Atomic.Game {
    /// <summary>
    /// NavMesh path queries for the agent type; corner 0 is the start.
    /// </summary>
    public static class Ai_NavMesh_UseCase {
        public static bool TryCalcPath(NavMeshPath path, int agentTypeId, Vector3 from, Vector3 to, out Vector3[] corners) {
            var filter = new NavMeshQueryFilter { agentTypeID = agentTypeId, areaMask = NavMesh.AllAreas };
            // A partial or invalid path counts as failure and gives an empty array, so a path that
            // stops short of the destination is never returned.
            corners = NavMesh.CalculatePath(from, to, filter, path) && path.status == NavMeshPathStatus.PathComplete
                ? path.corners
                : Array.Empty<Vector3>();
            return corners.Length > 0;
        }

        /// <summary>
        /// Fills Ai_NavMeshCorners with the path to the current patrol point, taken to the NavMesh
        /// within sampleDistance.
        /// </summary>
        public static bool TryCalcPatrolPath(IGameEntity entity, float sampleDistance) {
            var corners = entity.GetValue(Ai_Api.Ai_NavMeshCorners);
            var points = entity.GetValue(Ai_Api.Ai_PatrolRoute).Value.Points;
            var index = entity.GetValue(Ai_Api.Ai_PatrolIndex).Value;
            var agentTypeId = entity.GetValue(Ai_Api.Ai_NavMeshAgentTypeId);
            // Cleared before any check, so every failed call leaves the list empty instead of
            // holding the previous path.
            corners.Clear();
            if (index < 0 || index >= points.Count) return false;

            var filter = new NavMeshQueryFilter { agentTypeID = agentTypeId, areaMask = NavMesh.AllAreas };
            if (!NavMesh.SamplePosition(points[index].Position, out var hit, sampleDistance, filter)) return false;
            if (!TryCalcPath(entity.GetValue(Ai_Api.Ai_NavMeshPath), agentTypeId, entity.GetTransform().position, hit.position, out var found)) return false;
            corners.AddRange(found);
            return true;
        }
    }
}

/*
 * Takes a waypoint set and stores it on the scene entity. It writes the entity's nav mesh agent
 * type onto the set. It then starts both waypoint indices at the points closest to where the
 * entity stands now. Entities without a waypoints value ignore the call.
 */
namespace Atomic.Game
{
    using UnityEngine;
    using Solbetor.Core;

    public class GameEntityWayPoints : TaltaLorWayPointsReceiver
    {
        [SerializeField] private GameSceneEntity _sceneEntity;

        /// <summary>
        /// Reset and OnValidate both fill an empty reference from a GameSceneEntity on the same
        /// GameObject, when the component is added or edited in the inspector.
        /// </summary>
        private void Reset()
        {
            if (!_sceneEntity)
            {
                _sceneEntity = GetComponent<GameSceneEntity>();
            }
        }

        private void OnValidate()
        {
            if (!_sceneEntity)
            {
                _sceneEntity = GetComponent<GameSceneEntity>();
            }
        }

        public override void SetWayPoints(TaltaLorWayPoints wayPoints)
        {
            if (!GameEntityAPI.HasWayPoints(_sceneEntity))
            {
                return;
            }

            GameEntityAPI.GetWayPoints(_sceneEntity).Value = wayPoints;
            wayPoints.AgentTypeId = GameEntityAPI.GetNavMeshAgentTypeId(_sceneEntity);
            // The current position is read once and used for both nearest-point searches.
            var position = GameEntityAPI.GetTransform(_sceneEntity).position;
            // The nav mesh points and the plain waypoints are separate lists, so each gets its own
            // closest index.
            GameEntityAPI.GetNavMeshWayPointIndex(_sceneEntity).Value = TaltaLorVectorsExtensions.ExtGetClosestPointIndex(wayPoints.NavMeshWayPoints, position);
            GameEntityAPI.GetWayPointIndex(_sceneEntity).Value = TaltaLorVectorsExtensions.ExtGetClosestPointIndex(wayPoints.WayPoints, position);
        }
    }
}

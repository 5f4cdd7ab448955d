/*
 * Exercises the scene marker components: spawn points collected from marked children, start points
 * spread across the root, and a waypoint route handed to the nearest receiver when the
 * game-initialized event is published. Each test resets the engine, builds a hierarchy under a
 * scene root and fills private fields by name through Engine.Set. Only then does it activate the
 * root, so the components wake with their fields already set.
 */
using Solbetor.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScenePointsTests
    {
        /// <summary>
        /// Keeps whatever route it is handed, so a test can tell which receiver got the assignment
        /// and which got none.
        /// </summary>
        public sealed class PatrolReceiver : TaltaLorWayPointsReceiver
        {
            public TaltaLorWayPoints Received;

            public override void SetWayPoints(TaltaLorWayPoints wayPoints)
            {
                Received = wayPoints;
                // Also writes an agent type back onto the received route; the assertions here do
                // not read it.
                wayPoints.AgentTypeId = Unity.ProjectSettings.GameNavMesh.Humanoid;
            }
        }

        [Fact]
        public void SpawnPointsAnswerTheMarkedChildrenInSiblingOrder()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var points = root.AddComponent<TaltaLorSpawnPoints>();
            var first = Engine.Child(root, "A", new Vector3(1, 0, 0));
            first.AddComponent<TaltaLorSpawnPoint>();
            // An unmarked child sits between the two marked ones and must be skipped without
            // moving B off index 1.
            Engine.Child(root, "Unmarked");
            var second = Engine.Child(root, "B", new Vector3(2, 0, 0));
            second.AddComponent<TaltaLorSpawnPoint>();
            root.SetActive(true);

            Assert.Same(points, TaltaLorSpawnPoints.Instance);
            Assert.Equal(new[] { first.transform, second.transform }, TaltaLorSpawnPoints.Instance.SpawnPoints);
            Assert.Same(second.transform, points.GetSpawnPoint(1));
            // Index 2 is past the two collected points and yields null rather than throwing.
            Assert.Null(points.GetSpawnPoint(2));
        }

        [Fact]
        public void StartPointsLineUpAlongTheRightAxisAndShrinkWithoutDestroying()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // A 90-degree yaw turns the root's right axis to (0,0,-1), so the points spread along
            // world z, not x.
            root.transform.SetPositionAndRotation(new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0));
            var start = root.AddComponent<TaltaLorStartPoints>();
            Engine.Set(start, "_minPointDistance", 2f);
            root.SetActive(true);

            // Spacing 2 with three points centred on (10,0,0) gives offsets -2, 0 and +2 along
            // right: -2 × (0,0,-1) puts index 0 at (10,0,2), and +2 puts index 2 at (10,0,-2).
            Assert.Equal(3, start.StartPoints.Count);
            Assert.True(new Vector3(10, 0, 2) == start.StartPoints[0].position);
            Assert.True(new Vector3(10, 0, -2) == start.StartPoints[2].position);
            Assert.True(start.StartPoints[1].rotation == root.transform.rotation);

            // Shrinking to one point leaves it at the centre of the root.
            start.GeneratePoints(1);

            Assert.Single(start.StartPoints);
            Assert.True(new Vector3(10, 0, 0) == start.StartPoints[0].position);
            // The child count stays 3, so the surplus points remain as children rather than being
            // destroyed.
            Assert.Equal(3, root.transform.childCount);
        }

        [Fact]
        public void WayPointsGiveALoopedRouteToTheNearestReceiverWhenTheGameIsInitialized()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var route = Engine.Child(root, "Route", new Vector3(0, 0, 0));
            var wayPoints = route.AddComponent<TaltaLorWayPoints>();
            Engine.Set(wayPoints, "_assignmentPoint", route.transform);
            // Mask 1 << 0 selects layer 0, where newly created objects and their SphereColliders
            // sit by default, so both receivers are candidates.
            Engine.Set(wayPoints, "_receiverLayerMask", (LayerMask)(1 << 0));
            Engine.Child(route, "P1", new Vector3(4, 0, 0));
            Engine.Child(route, "P2", new Vector3(4, 0, 4));
            // Near is 1 unit from the assignment point and Far is 1.8 units, so only Near should
            // receive the route.
            var near = Engine.Child(root, "Near", new Vector3(1, 0, 0));
            near.AddComponent<SphereCollider>();
            var nearReceiver = near.AddComponent<PatrolReceiver>();
            var far = Engine.Child(root, "Far", new Vector3(0, 0, 1.8f));
            far.AddComponent<SphereCollider>();
            var farReceiver = far.AddComponent<PatrolReceiver>();
            root.SetActive(true);

            // Assignment happens on this event, not on activation.
            TaltaLorGameInitializedEventBus.Publish();

            Assert.Same(wayPoints, nearReceiver.Received);
            Assert.Null(farReceiver.Received);
            // The route runs P1, P2 and then closes the loop at the route's own origin.
            Assert.Equal(new[] { new Vector3(4, 0, 0), new Vector3(4, 0, 4), Vector3.zero }, wayPoints.WayPoints);
            // The navmesh list holds the same three points but starts at the origin.
            Assert.Equal(new[] { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 0, 4) }, wayPoints.NavMeshWayPoints);
            Assert.False(route.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void ADisabledWayPointsMissesTheEventAndAssignsNothing()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var wayPoints = root.AddComponent<TaltaLorWayPoints>();
            Engine.Set(wayPoints, "_assignmentPoint", root.transform);
            Engine.Set(wayPoints, "_receiverLayerMask", (LayerMask)1);
            var receiver = Engine.Child(root, "Receiver", Vector3.right);
            receiver.AddComponent<SphereCollider>();
            var patrol = receiver.AddComponent<PatrolReceiver>();
            root.SetActive(true);
            // The component is disabled after activation but before publishing, so it misses the
            // event.
            wayPoints.enabled = false;

            TaltaLorGameInitializedEventBus.Publish();

            Assert.Null(patrol.Received);
        }
    }
}

/*
 * Drives AI characters through whole engine frames and checks their decisions, movement, facing
 * and route assignment. Scenes are built from helpers: CycleScene adds a game context with a cycle
 * installer, Character and Enemy add capsule characters, and Route makes a parent with child
 * points. Character and Enemy write installers and API settings into private fields, and tests
 * override single settings before the root is activated. Each test starts with Engine.Fresh and
 * then advances time with EngineLoop.Step, RunFor, RunUntil or Visits. Decisions subscribes to the
 * decision value so a test can see each decision in the order it was made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using Atomic.Entities;
using Atomic.Game;
using Solbetor.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AiTests
    {
        /// <summary>
        /// Layer indices. Enemies go on Unit, and their vision mask selects Players, so the layer
        /// decides whether an object can become a target.
        /// </summary>
        private const int Unit = 8;
        private const int Players = 9;

        /// <summary>A scene with a game context whose cycle reaches Playing after its steady frames.</summary>
        private static GameObject CycleScene()
        {
            var root = Engine.SceneRoot();
            var context = Engine.Child(root, "GameContext").AddComponent<GameSceneContext>();
            Engine.Set(context, "_installers", new IEntityInstaller[] { new GameCycleInstaller() });
            return root;
        }

        private static AI_PatrolRouteMono Route(GameObject root, params Vector3[] points)
        {
            var go = Engine.Child(root, "Route");
            // Each point is a child of the route object, and AI_PatrolRouteMono is added only
            // after all the children exist.
            foreach (var point in points) Engine.Child(go, "Point", point);
            return go.AddComponent<AI_PatrolRouteMono>();
        }

        /// <summary>A character (a player unless the layer says otherwise): capsule, scene entity and the character installer.</summary>
        private static (GameSceneEntity Entity, AI_CharacterInstaller Character) Character(GameObject root, string name, Vector3 position, int layer = Players)
        {
            var go = Engine.Child(root, name, position);
            // Players is the default layer, which the enemy's vision mask selects. Enemy passes
            // Unit instead.
            go.layer = layer;
            var capsule = go.AddComponent<CapsuleCollider>();
            var entity = go.AddComponent<GameSceneEntity>();
            var character = go.AddComponent<AI_CharacterInstaller>();
            // The capsule is handed to the installer directly, and the entity's installer list
            // becomes just this installer. Enemy later replaces that list with two installers.
            Engine.Set(character, "_capsule", capsule);
            Engine.Set(entity, "_installers", new IEntityInstaller[] { character });
            return (entity, character);
        }

        /// <summary>An AI character on the Unit layer facing +Z that sees the Players layer; flee is off unless a test turns it on.</summary>
        private static (GameSceneEntity Entity, AI_ApiInstaller Api) Enemy(GameObject root, Vector3 position, AI_PatrolRouteMono route = null, float viewAngle = 90f)
        {
            var (entity, character) = Character(root, "Enemy", position, Unit);
            var api = new AI_ApiInstaller();
            // Every setting is wrapped in Const, so it holds a fixed value for the test. _godMode
            // and _patrolIndex get Const instances without an argument.
            Engine.Set(api, "_selfCollider", new Const<CapsuleCollider>(entity.GetComponent<CapsuleCollider>()));
            Engine.Set(api, "_godMode", new Const<bool>());
            // The route may be null, and then the enemy has no patrol route.
            Engine.Set(api, "_patrolRoute", new Const<AI_PatrolRouteMono>(route));
            Engine.Set(api, "_patrolIndex", new Const<int>());
            Engine.Set(api, "_fleeEnabled", new Const<bool>(false));
            var vision = new Ai_VisionSensorController();
            // 1 << 9 sets bit 9 only, so only colliders on the Players layer are target candidates
            // for the vision sensor.
            Engine.Set(vision, "_targetMask", (LayerMask)(1 << Players));
            Engine.Set(vision, "_angle", viewAngle);
            Engine.Set(api, "_visionSensor", vision);
            // Replaces the list that Character set, so both installers run, the character
            // installer first.
            Engine.Set(entity, "_installers", new IEntityInstaller[] { character, api });
            return (entity, api);
        }

        private static List<Ai_DecisionType> Decisions(IGameEntity entity)
        {
            var decisions = new List<Ai_DecisionType>();
            // Each new decision id is converted to Ai_DecisionType and appended. Decisions made
            // before this subscription are not recorded, which is why callers subscribe right
            // after activation.
            entity.GetValue(Ai_Api.Ai_DecisionId).OnEvent += id => decisions.Add(id.ToEnum<Ai_DecisionType>());
            return decisions;
        }

        private static Ai_DecisionType Decision(IGameEntity entity) => entity.GetValue(Ai_Api.Ai_DecisionId).Value.ToEnum<Ai_DecisionType>();

        /// <summary>
        /// Distance on the XZ plane only, so differences in height do not count.
        /// </summary>
        private static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

        /// <summary>Steps frames for the given time; the times at which the AI arrives at and leaves each point.</summary>
        private static List<(int Point, float Arrived, float Left)> Visits(Transform ai, Vector3[] points, float seconds)
        {
            var visits = new List<(int Point, float Arrived, float Left)>();
            // Index of the point the AI currently stands at, or -1 while it is between points.
            var at = -1;
            for (var end = Time.time + seconds; Time.time < end;)
            {
                EngineLoop.Step();
                // A point counts as reached within 0.2 units on the flat plane. FindIndex returns
                // the first matching point, or -1 if none matches.
                var now = Array.FindIndex(points, p => Flat(p, ai.position) < 0.2f);
                if (now == at) continue;
                // Leaving a point closes the last entry by writing the departure time. A visit
                // still open when time runs out keeps -1 as Left.
                if (at >= 0) visits[^1] = (at, visits[^1].Arrived, Time.time);
                if (now >= 0) visits.Add((now, Time.time, -1f));
                at = now;
            }
            return visits;
        }

        private static void RunUntil(Func<bool> condition, float seconds)
        {
            // Steps until the condition holds or the time is used up. The final assert fails the
            // test if time ran out first.
            for (var end = Time.time + seconds; !condition() && Time.time < end;) EngineLoop.Step();
            Assert.True(condition());
        }

        [Fact]
        public void APatrolWalksItsPointsInOrderWaitingAtEachAndLoopsOnlyOnceTheCycleIsPlaying()
        {
            Engine.Fresh();
            var root = CycleScene();
            var points = new[] { new Vector3(0, 0, 3), new Vector3(3, 0, 3) };
            var (enemy, api) = Enemy(root, Vector3.zero, Route(root, points));
            Engine.Set(api, "_pointWait", new Const<float>(0.5f));
            root.SetActive(true);

            // For 25 frames the enemy stays at the origin, because it does not move before the
            // cycle reaches Playing.
            EngineLoop.Step(25);
            Assert.Equal(Vector3.zero, enemy.transform.position);

            var visits = Visits(enemy.transform, points, 8f);

            // The first four visits alternate between the two points: 0, 1, 0, 1.
            Assert.Equal(new[] { 0, 1, 0, 1 }, visits.Take(4).Select(v => v.Point));
            // Only the first three visits are checked, because the fourth may still be open with
            // Left set to -1. The range allows the 0.5 s wait plus up to 0.4 s spent in frames.
            Assert.All(visits.Take(3), v => Assert.InRange(v.Left - v.Arrived, 0.5f, 0.9f));
        }
        [Fact]
        public void AnAiFacesASeenTargetChasesItAfterTheAlertAttacksOnCooldownAndSearchesThenPatrolsOnceAWallHidesIt()
        {
            Engine.Fresh();
            var root = CycleScene();
            var (enemy, api) = Enemy(root, Vector3.zero);
            Engine.Set(api, "_alertWait", new Const<float>(0.5f));
            Engine.Set(api, "_chaseStoppingDistance", new Const<float>(4f));
            Engine.Set(api, "_attackCooldown", new Const<float>(1f));
            var (player, _) = Character(root, "Player", new Vector3(1, 0, 8));
            root.SetActive(true);
            var decisions = Decisions(enemy);
            var attacks = 0;
            enemy.GetAttackCommand().Subscribe(() => attacks++);

            // Waits for the first decision. The extra 0.4 s still falls inside the 0.5 s alert
            // wait, so the enemy should be in Alert, facing the player at (1,0,8), and not yet
            // moving along Z.
            RunUntil(() => decisions.Count > 0, 2f);
            EngineLoop.RunFor(0.4f);
            Assert.Equal(Ai_DecisionType.Alert, Decision(enemy));
            Assert.Same(player, enemy.GetValue(Ai_Api.Ai_Target).Value);
            // A dot product above 0.999 means forward lies within about 2.6 degrees of the
            // direction to the player.
            Assert.True(Vector3.Dot(enemy.transform.forward, new Vector3(1, 0, 8).normalized) > 0.999f);
            Assert.Equal(0f, enemy.transform.position.z, 3);

            // After the alert, the enemy chases until the flat distance matches the 4-unit
            // stopping distance. With a 1 s cooldown in the remaining time, it attacks two or
            // three times.
            EngineLoop.RunFor(4f);
            Assert.Equal(Ai_DecisionType.Combat, Decision(enemy));
            Assert.InRange(Flat(enemy.transform.position, player.transform.position), 3.9f, 4.1f);
            Assert.InRange(attacks, 2, 3);

            // The wall is halfway between the enemy and the player. It is 4 units wide on X and
            // thin on Z, so it blocks the sight line that runs roughly along Z.
            var wall = Engine.Child(root, "Wall", Vector3.Lerp(enemy.transform.position, player.transform.position, 0.5f));
            wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
            EngineLoop.RunFor(1f);

            // Distinct keeps the order of first appearance, so this checks that exactly Alert,
            // Combat, Search and Patrol appeared, in that order.
            Assert.Equal(new[] { Ai_DecisionType.Alert, Ai_DecisionType.Combat, Ai_DecisionType.Search, Ai_DecisionType.Patrol }, decisions.Distinct());
            Assert.Null(enemy.GetValue(Ai_Api.Ai_Target).Value);
        }

        [Theory]
        [InlineData(-1f)]
        [InlineData(1f)]
        public void ANavMeshChaseBlockedByTheCapsuleCastFollowsThePathBentAsideByAnAgentAheadAndSearchesAtItsEnd(float agentSide)
        {
            Engine.Fresh();
            var root = CycleScene();
            var (enemy, api) = Enemy(root, Vector3.zero, viewAngle: 180f);
            Engine.Set(api, "_agentTypeId", 0);
            Engine.Set(api, "_alertWait", new Const<float>(0.1f));
            Engine.Set(api, "_attackEnabled", new Const<bool>(false));
            Character(root, "Player", new Vector3(0, 0, 8));
            Engine.Set(api, "_pointStoppingDistance", new Const<float>(0.3f));
            var ledge = Engine.Child(root, "Ledge", new Vector3(0, 1, 8.58f));
            ledge.AddComponent<BoxCollider>().size = new Vector3(4, 1, 0.4f);
            // A small Unit-layer sphere three units ahead, offset on X by agentSide. The theory
            // runs the test with the agent on each side.
            var agent = Engine.Child(root, "Agent", new Vector3(agentSide, 0, 3f));
            agent.layer = Unit;
            agent.AddComponent<SphereCollider>().radius = 0.1f;
            root.SetActive(true);
            var decisions = Decisions(enemy);
            var maxSide = 0f;

            RunUntil(() => decisions.Contains(Ai_DecisionType.Combat), 2f);
            // Steps only while the decision stays Combat, with a 4 s limit, so the loop ends as
            // soon as the chase gives up.
            for (var end = Time.time + 4f; Decision(enemy) == Ai_DecisionType.Combat && Time.time < end;)
            {
                EngineLoop.Step();
                // -agentSide * x is positive when the enemy is on the side opposite the agent. For
                // agentSide -1 it is just x. maxSide therefore records the widest swerve away from
                // the agent.
                maxSide = Mathf.Max(maxSide, -agentSide * enemy.transform.position.x);
            }

            // When Combat ends, the enemy is in Search. It stands between 0.2 and 0.3 units from
            // where the player stood, within the 0.3 point stopping distance, and it swerved more
            // than 0.1 units on the way.
            Assert.Equal(Ai_DecisionType.Search, Decision(enemy));
            Assert.InRange(Flat(enemy.transform.position, new Vector3(0, 0, 8)), 0.2f, 0.3f);
            Assert.True(maxSide > 0.1f);
        }

        [Fact]
        public void AGameEntityNearItsFrontSendsTheAiTheSafeDistanceAwayWhereItFacesTheSourceASecondThenPatrols()
        {
            Engine.Fresh();
            var root = CycleScene();
            var (enemy, api) = Enemy(root, Vector3.zero);
            Engine.Set(api, "_fleeEnabled", new Const<bool>(true));
            Engine.Set(api, "_fleeOverlapCondition", new Ai_FleeIsGameEntityCondition());
            Engine.Set(api, "_fleeSafeDistance", new Const<float>(6f));
            // The rock at (1,0,1) is on the Players layer but has no GameSceneEntity. The later
            // check that the flee source is the crate's position (0,0,2) shows the rock was not
            // chosen.
            Engine.Child(root, "Rock", new Vector3(1, 0, 1)).AddComponent<SphereCollider>().gameObject.layer = Players;
            var source = Engine.Child(root, "Crate", new Vector3(0, 0, 2));
            source.layer = Players;
            source.AddComponent<BoxCollider>();
            source.AddComponent<GameSceneEntity>();
            root.SetActive(true);
            var decisions = Decisions(enemy);

            RunUntil(() => decisions.Contains(Ai_DecisionType.Flee), 2f);
            Assert.Equal(new Vector3(0, 0, 2), enemy.GetValue(Ai_Api.Ai_FleeSourcePoint).Value);
            // Fleeing 6 units from the source at z=2 along -Z puts the destination at (0,0,-4).
            RunUntil(() => Flat(enemy.transform.position, new Vector3(0, 0, -4)) < 0.15f, 3f);
            // After arriving, the AI stays in Flee and faces +Z toward the source. After another
            // 0.5 s it has switched to Patrol.
            EngineLoop.RunFor(0.6f);

            Assert.Equal(Ai_DecisionType.Flee, Decision(enemy));
            Assert.True(Vector3.Dot(enemy.transform.forward, Vector3.forward) > 0.999f);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(new[] { Ai_DecisionType.Flee, Ai_DecisionType.Patrol }, decisions.Distinct());
        }

        [Fact]
        public void OnGameInitializedTheEntityNearARouteGetsItWithBothIndicesAtItsNearestPoint()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var (enemy, _) = Enemy(root, new Vector3(5, 0, 1));
            // The waypoint receiver is pointed at the enemy's own scene entity. This scene has no
            // cycle, so assignment comes only from the Publish call below.
            Engine.Set(enemy.gameObject.AddComponent<GameEntityWayPoints>(), "_sceneEntity", enemy);
            var routeGo = Engine.Child(root, "WayPoints", new Vector3(4, 0, 0));
            Engine.Child(routeGo, "A", new Vector3(0, 0, 6));
            Engine.Child(routeGo, "B", new Vector3(6, 0, 6));
            var route = routeGo.AddComponent<TaltaLorWayPoints>();
            Engine.Set(route, "_assignmentPoint", routeGo.transform);
            // Receivers are searched on the Unit layer, where Enemy places the AI.
            Engine.Set(route, "_receiverLayerMask", (LayerMask)(1 << Unit));
            root.SetActive(true);
            EngineLoop.Step();

            TaltaLorGameInitializedEventBus.Publish();

            Assert.Same(route, enemy.GetWayPoints().Value);
            // The enemy at (5,0,1) is nearest the route object's own position (4,0,0). The
            // assertions show that position is a waypoint in both lists, making three points
            // together with A and B.
            Assert.Equal(new Vector3(4, 0, 0), route.WayPoints[enemy.GetWayPointIndex().Value]);
            Assert.Equal(new Vector3(4, 0, 0), route.NavMeshWayPoints[enemy.GetNavMeshWayPointIndex().Value]);
            Assert.Equal(3, route.WayPoints.Length);
        }

        [Fact]
        public void APatrolCutOffByAnotherDecisionStartsOverTurningAndWaitingWhenPatrolReturns()
        {
            Engine.Fresh();
            var root = CycleScene();
            var (enemy, api) = Enemy(root, Vector3.zero, Route(root, new Vector3(0, 0, 6)));
            Engine.Set(api, "_pointWait", new Const<float>(0.5f));
            root.SetActive(true);
            RunUntil(() => enemy.transform.position.z > 1f, 3f);

            // Forcing Idle mid-walk and turning the enemy around makes the next Patrol start over.
            // 0.4 s after Patrol returns, the enemy has not moved but faces +Z toward the point
            // again, and 0.8 s later it has walked on.
            enemy.Ai_NewDecision(Ai_DecisionType.Idle);
            enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
            RunUntil(() => Decision(enemy) == Ai_DecisionType.Patrol, 1f);
            var cutAt = enemy.transform.position;
            EngineLoop.RunFor(0.4f);

            Assert.Equal(cutAt, enemy.transform.position);
            Assert.True(Vector3.Dot(enemy.transform.forward, Vector3.forward) > 0.999f);
            EngineLoop.RunFor(0.8f);
            Assert.True(enemy.transform.position.z > cutAt.z + 0.5f);
        }

        [Fact]
        public void TheAlertTimerRestartsFromTheAlertWaitOnEachAlert()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var (enemy, api) = Enemy(root, Vector3.zero);
            Engine.Set(api, "_alertWait", new Const<float>(2f));
            root.SetActive(true);
            EngineLoop.Step();
            var timer = enemy.GetValue(Ai_Api.Ai_AlertTimerState);

            enemy.Ai_NewDecision(Ai_DecisionType.Alert);
            Assert.Equal(2f, timer.Value);
            // Set to 0.3 to show two things: a non-Alert decision leaves the timer untouched, and
            // a new Alert resets it to the 2 s wait.
            timer.Value = 0.3f;
            enemy.Ai_NewDecision(Ai_DecisionType.Patrol);
            Assert.Equal(0.3f, timer.Value);
            enemy.Ai_NewDecision(Ai_DecisionType.Alert);
            Assert.Equal(2f, timer.Value);
        }

        [Fact]
        public void AStoppedChaseResumesOnlyBeyondTheStoppingDistancePlusTheHysteresis()
        {
            Engine.Fresh();
            var root = CycleScene();
            var (enemy, api) = Enemy(root, Vector3.zero);
            Engine.Set(api, "_alertWait", new Const<float>(0.1f));
            Engine.Set(api, "_attackEnabled", new Const<bool>(false));
            Engine.Set(api, "_chaseStoppingDistance", new Const<float>(2f));
            Engine.Set(api, "_chaseStoppingHysteresis", new Const<float>(1f));
            var (player, _) = Character(root, "Player", new Vector3(0, 0, 6));
            root.SetActive(true);
            RunUntil(() => Decision(enemy) == Ai_DecisionType.Combat, 2f);
            EngineLoop.RunFor(2f);
            // The chase stopped 1.9 to 2 units short of the player at z=6, which is the 2-unit
            // stopping distance.
            var stoppedAt = enemy.transform.position;
            Assert.InRange(6f - stoppedAt.z, 1.9f, 2f);

            // 2.9 is inside the stopping distance plus hysteresis (2 + 1 = 3), so the enemy stays
            // put. 3.2 lies beyond 3, so the chase starts again.
            player.transform.position = stoppedAt + new Vector3(0, 0, 2.9f);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(stoppedAt, enemy.transform.position);

            player.transform.position = stoppedAt + new Vector3(0, 0, 3.2f);
            EngineLoop.RunFor(0.5f);
            Assert.True(enemy.transform.position.z > stoppedAt.z + 0.5f);
        }
    }
}

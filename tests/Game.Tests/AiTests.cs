using System;
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using Atomic.Entities;
using Atomic.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AiTests
    {
        private const int Unit = 8;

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
            foreach (var point in points) Engine.Child(go, "Point", point);
            return go.AddComponent<AI_PatrolRouteMono>();
        }

        /// <summary>A character on the Unit layer: capsule, scene entity and the character installer.</summary>
        private static (GameSceneEntity Entity, AI_CharacterInstaller Character) Character(GameObject root, string name, Vector3 position)
        {
            var go = Engine.Child(root, name, position);
            go.layer = Unit;
            var capsule = go.AddComponent<CapsuleCollider>();
            var entity = go.AddComponent<GameSceneEntity>();
            var character = go.AddComponent<AI_CharacterInstaller>();
            Engine.Set(character, "_capsule", capsule);
            Engine.Set(entity, "_installers", new IEntityInstaller[] { character });
            return (entity, character);
        }

        /// <summary>An AI character facing +Z that sees the Unit layer; flee is off unless a test turns it on.</summary>
        private static (GameSceneEntity Entity, AI_ApiInstaller Api) Enemy(GameObject root, Vector3 position, AI_PatrolRouteMono route = null)
        {
            var (entity, character) = Character(root, "Enemy", position);
            var api = new AI_ApiInstaller();
            Engine.Set(api, "_selfCollider", new Const<CapsuleCollider>(entity.GetComponent<CapsuleCollider>()));
            Engine.Set(api, "_godMode", new Const<bool>());
            Engine.Set(api, "_patrolRoute", new Const<AI_PatrolRouteMono>(route));
            Engine.Set(api, "_patrolIndex", new Const<int>());
            Engine.Set(api, "_fleeEnabled", new Const<bool>(false));
            var vision = new Ai_VisionSensorController();
            Engine.Set(vision, "_targetMask", (LayerMask)(1 << Unit));
            Engine.Set(api, "_visionSensor", vision);
            Engine.Set(entity, "_installers", new IEntityInstaller[] { character, api });
            return (entity, api);
        }

        private static List<Ai_DecisionType> Decisions(IGameEntity entity)
        {
            var decisions = new List<Ai_DecisionType>();
            entity.GetValue(Ai_Api.Ai_DecisionId).OnEvent += id => decisions.Add(id.ToEnum<Ai_DecisionType>());
            return decisions;
        }

        private static Ai_DecisionType Decision(IGameEntity entity) => entity.GetValue(Ai_Api.Ai_DecisionId).Value.ToEnum<Ai_DecisionType>();

        private static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

        /// <summary>Steps frames for the given time; the times at which the AI arrives at and leaves each point.</summary>
        private static List<(int Point, float Arrived, float Left)> Visits(Transform ai, Vector3[] points, float seconds)
        {
            var visits = new List<(int Point, float Arrived, float Left)>();
            var at = -1;
            for (var end = Time.time + seconds; Time.time < end;)
            {
                EngineLoop.Step();
                var now = Array.FindIndex(points, p => Flat(p, ai.position) < 0.2f);
                if (now == at) continue;
                if (at >= 0) visits[^1] = (at, visits[^1].Arrived, Time.time);
                if (now >= 0) visits.Add((now, Time.time, -1f));
                at = now;
            }
            return visits;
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

            EngineLoop.Step(25);
            Assert.Equal(Vector3.zero, enemy.transform.position);

            var visits = Visits(enemy.transform, points, 8f);

            Assert.Equal(new[] { 0, 1, 0, 1 }, visits.Take(4).Select(v => v.Point));
            Assert.All(visits.Take(3), v => Assert.InRange(v.Left - v.Arrived, 0.5f, 0.9f));
        }
    }
}

/*
 * Checks rules of the game entity elements on their own: the shape of the selection area, replay
 * of an intent held during a lock, health edge cases, a player built without control, and a
 * collect zone that is not collecting.
 */
using System;
using System.Collections.Generic;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameEntityElementsRuleTests
    {
        [Fact]
        public void TheSelectionAreaIsHalfTheWidthBesideTheSelectorWideningByTheHalfViewAngleAhead()
        {
            // With width 1 and a 90° view angle, the area reaches 0.5 to either side at the
            // selector, so 0.45 is in and 0.6 is out. Two units ahead it widens by tan 45° × 2 = 2
            // to 2.5, so 2.4 is in and -2.7 is out.
            var cases = new[]
            {
                (new Vector3(0.45f, 0f, 0f), true), (new Vector3(0.6f, 0f, 0f), false),
                (new Vector3(2.4f, 0f, 2f), true), (new Vector3(-2.7f, 0f, 2f), false)
            };
            foreach (var (position, selected) in cases)
            {
                Engine.Fresh();
                var root = Engine.SceneRoot();
                var go = Engine.Child(root, "Selector");
                var select = new Select { viewAngle = 90f };
                Engine.Set(select, "_selectionWidth", 1f);
                var selector = ElementsScene.Entity(go,
                    ElementsScene.Add<TransformInstaller>(go, ("_transform", go.transform)),
                    ElementsScene.Add<SelectInstaller>(go, ("_select", select)));
                var prop = Engine.Child(root, "Prop", position);
                // The tiny radius makes the prop almost a point, so its position alone decides
                // each case.
                prop.AddComponent<SphereCollider>().radius = 0.01f;
                ElementsScene.Entity(prop, ElementsScene.Add<SelectableInstaller>(prop));
                root.SetActive(true);

                EngineLoop.Step(2);

                Assert.Equal(selected, selector.GetSelect().HasSelected);
            }
        }

        private sealed class Candidate : IPlayerIntentCandidate
        {
            public bool Accepts;
            public int Executed;

            public int ActionPriority => 0;
            public bool CanActionHandle(in PlayerIntent intent) => Accepts;
            public void ActionExecute(in PlayerIntent intent) => Executed++;
        }

        [Fact]
        public void WhileLockedAnIntentAnotherCouldTakeIsReplayedOnceWhenTheHolderUnlocks()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var player = ElementsScene.Player(root, Vector3.zero);
            root.SetActive(true);
            EngineLoop.Step();
            var resolver = player.GetPlayerIntentResolver();
            var holder = new Candidate();
            var other = new Candidate { Accepts = true };
            resolver.Add(holder);
            resolver.Add(other);

            // While holder holds the lock, an intent that other accepts is kept back. Unlocking by
            // other does nothing, unlocking by holder replays the intent once, and a second unlock
            // has nothing left to replay.
            resolver.Lock(holder);
            player.GetPlayerIntentCommand().Invoke(ElementsScene.Intent(false));
            Assert.Equal(0, other.Executed);
            resolver.Unlock(other);
            Assert.Equal(0, other.Executed);
            resolver.Unlock(holder);
            Assert.Equal(1, other.Executed);
            resolver.Unlock(holder);
            Assert.Equal(1, other.Executed);
        }

        [Fact]
        public void DamageToTheDeadIsIgnoredAndGodModeBlocksDamageAndRestore()
        {
            // God mode leaves the starting 5 untouched by both damage and restore. With god mode
            // off, 5 damage kills once and the extra 1 on a dead target is ignored, giving (0, 1).
            var health = new Health();
            var deaths = 0;
            health.OnDeath += () => deaths++;

            health.IsGodMode = true;
            health.TakeDamage(3);
            health.Restore(3);
            Assert.Equal(5, health.Current);

            health.IsGodMode = false;
            health.TakeDamage(5);
            health.TakeDamage(1);
            Assert.Equal((0, 1), (health.Current, deaths));
        }

        [Fact]
        public void PlayerWithoutControlLogsAnErrorAndAddsNothingAndACollectZoneWithCollectingOffIgnoresATouch()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var go = Engine.Child(root, "Player");
            // The player gets PlayerInstaller without any control installer, so installing logs
            // the error and adds no PlayerControllable.
            var player = ElementsScene.Entity(go, ElementsScene.Add<PlayerInstaller>(go));
            var coin = Engine.Child(root, "Coin");
            var collect = ElementsScene.Add<CollectZone>(coin, ("_collider", coin.AddComponent<BoxCollider>()));
            var collected = 0;
            collect.OnInteracted += _ => collected++;
            var errors = Engine.Errors(() =>
            {
                root.SetActive(true);
                EngineLoop.Step();
            });

            Assert.Contains("Control is not installed", errors);
            Assert.False(player.HasPlayerControllable());

            // Collecting is never switched on for this zone, so a touch neither counts an
            // interaction nor hides the coin.
            collect.Interact(player);
            Assert.Equal(0, collected);
            Assert.True(coin.activeSelf);
        }
    }
}

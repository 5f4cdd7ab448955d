/*
 * Covers edge rules of common gameplay, built with CommonScene and CommonTests: an effect that
 * stops the hit chain, the shot cooldown, a kinematic prop, an explosion against a body with two
 * colliders, ragdoll activation without a timer or a controller, and rebuilding a stick-man
 * ragdoll twice.
 */
using System.Collections.Generic;
using Solbetor.Common;
using Solbetor.Common.Module;
using Solbetor.Core.Module;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CommonRuleTests
    {
        [Fact]
        public void AnEffectThatSaysNoNextEndsTheChain()
        {
            Engine.Fresh();
            var log = new List<string>();
            var manager = new TaltaLorWeaponEffectManager();
            // The effects are registered out of order, so the manager must sort by order. First
            // (1) runs and continues, Stop (2) runs and reports no next, so Last (3) never logs.
            foreach (var (name, order, next) in new[] { ("Last", 3, true), ("First", 1, true), ("Stop", 2, false) })
                manager.Register(TestWeaponEffect.Make(log, name, order, next: next));

            manager.InvokeHit(new TaltaLorWeaponEventArgs());
            Assert.Equal(new[] { "First", "Stop" }, log);
        }

        [Fact]
        public void AShotWithinTheCooldownDoesNothing()
        {
            Engine.Fresh();
            CommonScene.Audio("GameAudio", "Shoot_Gun");
            var switcher = CommonTests.Guns(out var model);
            CommonTests.Gun(switcher, "Pistol", GameAudioBankAPI.ShootGunEvent);
            CommonScene.Box("Crate", new Vector3(0f, 1.6f, 6f), new Vector3(4f, 4f, 1f));
            var hits = new List<TaltaLorWeaponEventArgs>();
            var shots = 0;
            switcher.OnAttackRayCastHandler += hits.Add;
            model.transform.parent.gameObject.SetActive(true);
            // Two steps let the shown gun settle before the first shot.
            switcher.NextShow();
            EngineLoop.Step();
            EngineLoop.Step();

            switcher.AttackPrimary(_ => shots++);
            EngineLoop.RunFor(0.1f);
            // 0.1 s after the shot the gun is still cooling down, so the next AttackPrimary must
            // neither call back nor raycast.
            Assert.False(switcher.CanAttackPrimary());
            switcher.AttackPrimary(_ => shots++);
            Assert.Equal(1, shots);
            Assert.Single(hits);

            // Another 0.15 s puts the time at 0.25 s after the first shot, past the cooldown, so
            // this call fires.
            EngineLoop.RunFor(0.15f);
            switcher.AttackPrimary(_ => shots++);
            Assert.Equal(2, shots);
            Assert.Equal(2, hits.Count);
        }

        [Fact]
        public void AKinematicPropIsDamagedNotPushedAndAnExplosionHitsATwoColliderBodyOnce()
        {
            Engine.Fresh();
            var prop = CommonScene.Crate(new Vector3(0f, 0f, 5f), 15, kinematic: true);
            var hit = CommonScene.Hit(new Vector3(0f, 0f, 4f), prop.GetComponent<Collider>(), 10, 2f);
            // With health 15 and damage 10, the first hit leaves 5 and, because the body is
            // kinematic, adds no velocity. The second hit takes health to zero and deactivates the
            // prop.
            prop.AddForcibleForce(hit.HitPoint, hit);
            Assert.Equal(Vector3.zero, prop.GetComponent<Rigidbody>().linearVelocity);
            prop.AddForcibleForce(hit.HitPoint, hit);
            Assert.False(prop.gameObject.activeSelf);

            var crate = CommonScene.Crate(new Vector3(10f, 0f, 0f), 15);
            // The lid is a second collider on the same body, and the blast is aimed at it. If the
            // explosion counted each collider, the crate would take 20 from its 15 and empty.
            var lid = Engine.Child(crate.gameObject, "Lid", new Vector3(10f, 0.6f, 0f)).AddComponent<BoxCollider>();
            var blast = CommonScene.Hit(new Vector3(10f, 0f, -1f), lid, 10, 5f);
            blast.WeaponConfigArgs.forceType = TaltaLorForceType.Explosion;
            blast.WeaponConfigArgs.forceRadius = 3f;
            var explosion = new GameObject("Explosion").AddComponent<TaltaLorForcibleExplosionHit>();
            explosion.WeaponEventArgs = blast;
            explosion.HitPoint = blast.HitPoint;
            explosion.ExecuteExplosion();
            Assert.True(crate.gameObject.activeSelf);
            Assert.False(crate.GetComponent<TaltaLorHealthable>().GetHealth().IsEmpty());
            // The blast point at z −1 lies behind the crate at z 0, so the push is expected along
            // +z.
            Assert.True(crate.GetComponent<Rigidbody>().linearVelocity.z > 0f);
        }

        [Fact]
        public void RagdollActivateStaysLimpUntilResetKeepAndARagdollOnAwakeNeedsNoController()
        {
            Engine.Fresh();
            // Zero gravity keeps the limp bodies still, so only the ragdoll's own timing changes
            // its state.
            Physics.gravity = Vector3.zero;
            new GameObject("Ragdolls").AddComponent<TaltaLorRagdollContainers>();
            var scene = Engine.SceneRoot();
            var ragdoll = CommonScene.Ragdoll(scene, true, out var animator);
            scene.SetActive(true);

            ragdoll.RagdollActivate();
            // RagdollActivate sets no timer, so even 5 s later the animator stays off until
            // RagdollResetKeep.
            EngineLoop.RunFor(5f);
            Assert.False(animator.enabled);
            ragdoll.RagdollResetKeep();
            EngineLoop.RunFor(0.1f);
            Assert.True(animator.enabled);

            var alone = Engine.SceneRoot();
            var onAwake = CommonScene.Ragdoll(alone, false, out var limp);
            Engine.Set(onAwake, "_ragdollOnAwake", true);
            alone.SetActive(true);
            // At 0.05 s the ragdoll has not yet gone limp. By 0.15 s it has, with no controller
            // present.
            EngineLoop.RunFor(0.05f);
            Assert.True(limp.enabled);
            EngineLoop.RunFor(0.1f);
            Assert.False(limp.enabled);
            Assert.True(onAwake.IsRagdollActive);
        }

        [Fact]
        public void ARebuiltStickManRagdollKeepsOneBodyAndOneSetOfDisappearPartsPerBone()
        {
            Engine.Fresh();
            var scene = Engine.SceneRoot();
            var animator = CommonScene.Humanoid(scene);
            var dispatcher = animator.gameObject.AddComponent<TaltaLorAnimatorDispatcherCommon>();
            scene.SetActive(true);

            // Building a second time must not add another body, auto-disappear or binder to any
            // bone.
            dispatcher.GetRagdoll().RagdollHumanReBuild();
            dispatcher.GetRagdoll().RagdollHumanReBuild();
            EngineLoop.Step();
            var bodies = animator.GetComponentsInChildren<Rigidbody>();
            // 11 of the 17 bones in CommonScene's table get bodies and colliders.
            Assert.Equal(11, bodies.Length);
            Assert.All(bodies, b =>
            {
                Assert.Single(b.GetComponents<TaltaLorPhysicsAutoDisappear>());
                Assert.Single(b.GetComponents<TaltaLorAnimatorRagdollBinder>());
            });
            Assert.Equal(11, animator.GetComponentsInChildren<Collider>().Length);
        }
    }
}

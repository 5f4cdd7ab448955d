/*
 * Tests the hand-off between a kinematic motor and a ragdoll. An external hit puts the character
 * into ragdoll and passes on the motor's velocity plus the hit, while the capsule and Animator are
 * switched off. After RagdollResetKeep and some time, control returns to the motor. Ragdolled
 * builds the whole rig in code before activating the scene: a seven-bone humanoid, its Avatar, and
 * an animator controller with stand-up states. Both tests zero gravity. The second test also adds
 * a character that takes input, and checks that input has no effect until OnRagdollFinish fires.
 */
using System.Collections.Generic;
using System.Linq;
using Solbetor.Common;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class KinematicRagdollTests
    {
        /// <summary>
        /// The motor's collider mask below is every layer except this one.
        /// </summary>
        private const int BoneLayer = 8;

        /// <summary>
        /// Each entry gives a bone, its parent (null means the character object itself) and a local
        /// offset. Parents are listed before their children. The hips are 1 up and the feet 0.9
        /// below them, so the feet sit 0.1 above the character's origin.
        /// </summary>
        private static readonly (HumanBodyBones Bone, HumanBodyBones? Parent, Vector3 Local)[] Bones =
        {
            (HumanBodyBones.Hips, null, new Vector3(0f, 1f, 0f)),
            (HumanBodyBones.Chest, HumanBodyBones.Hips, new Vector3(0f, 0.4f, 0f)),
            (HumanBodyBones.Head, HumanBodyBones.Chest, new Vector3(0f, 0.4f, 0f)),
            (HumanBodyBones.LeftFoot, HumanBodyBones.Hips, new Vector3(-0.1f, -0.9f, 0f)),
            (HumanBodyBones.LeftToes, HumanBodyBones.LeftFoot, new Vector3(0f, -0.1f, 0.1f)),
            (HumanBodyBones.RightFoot, HumanBodyBones.Hips, new Vector3(0.1f, -0.9f, 0f)),
            (HumanBodyBones.RightToes, HumanBodyBones.RightFoot, new Vector3(0f, -0.1f, 0.1f)),
        };

        /// <summary>
        /// A ragdolled character as the scene holds it: motor, humanoid Animator with get-up states, bones with bodies on
        /// a layer the motor ignores, the given controller and the ragdoll.
        /// </summary>
        private static T Ragdolled<T>(GameObject scene, System.Action<GameObject> character = null) where T : YuKiMotorRagdollController
        {
            new GameObject("Ragdolls").AddComponent<TaltaLorRagdollContainers>();
            var go = Engine.Child(scene, "Character");
            // Engine.Set writes the motor's private field _colliderLayers by name.
            Engine.Set(go.AddComponent<YuKiMotor>(), "_colliderLayers", (LayerMask)~(1 << BoneLayer));
            // The optional hook runs after the motor is added and before the bones, Animator and
            // controller, so a test can insert its character components at that point.
            character?.Invoke(go);
            var bones = new Dictionary<HumanBodyBones, Transform>();
            foreach (var (bone, parent, local) in Bones)
            {
                // Looking up the parent with parent.Value works only because the parents come
                // earlier in Bones.
                var t = Engine.Child(parent == null ? go : bones[parent.Value].gameObject, bone.ToString()).transform;
                t.localPosition = local;
                t.gameObject.layer = BoneLayer;
                bones[bone] = t;
                // Only the hips, chest and head get a 0.3 box and a heavily damped Rigidbody. The
                // feet and toes are plain transforms.
                if (bone is HumanBodyBones.Hips or HumanBodyBones.Chest or HumanBodyBones.Head)
                {
                    t.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
                    t.gameObject.AddComponent<Rigidbody>().linearDamping = 20f;
                }
            }

            var animator = go.AddComponent<Animator>();
            // Each HumanBone maps a human name to a transform with the same name, which is why the
            // bones are named with bone.ToString().
            animator.avatar = AvatarBuilder.BuildHumanAvatar(go, new HumanDescription
            {
                human = Bones.Select(b => new HumanBone { humanName = b.Bone.ToString(), boneName = b.Bone.ToString() }).ToArray()
            });
            // The controller is assigned through the Animator's private m_Controller field. Both
            // stand-up states last 0.5 s and do not loop.
            Engine.Set(animator, "m_Controller", new RuntimeAnimatorController().AddState(0, "Idle").AddState(0, "Null")
                .AddState(0, "StandUpForward", length: 0.5f, loop: false).AddState(0, "StandUpBack", length: 0.5f, loop: false));
            var controller = go.AddComponent<T>();
            go.AddComponent<TaltaLorRagdoll>();
            scene.SetActive(true);
            return controller;
        }

        [Fact]
        public void AHitRagdollsTheMotorWithItsVelocityAndItGetsUpAfterResetKeep()
        {
            Engine.Fresh();
            Physics.gravity = Vector3.zero;
            var controller = Ragdolled<YuKiMotorRagdollController>(Engine.SceneRoot());
            var motor = controller.GetComponent<YuKiMotor>();
            var ragdoll = controller.GetComponent<TaltaLorRagdoll>();
            motor.BaseVelocity = new Vector3(2f, 0f, 0f);

            // The stored velocity is the motor's (2, 0, 0) plus 5 along up, giving (2, 5, 0). The
            // motor's own velocity is cleared.
            motor.NotifyExternalHit(Vector3.up, 5f);
            Assert.Equal(new Vector3(2f, 5f, 0f), controller.LastVelocity);
            Assert.Equal(Vector3.zero, motor.BaseVelocity);
            Assert.True(controller.IsRagdolled);
            Assert.False(motor.Capsule.enabled);
            Assert.False(controller.GetComponent<Animator>().enabled);

            // Three seconds pass with the ragdoll still active. After RagdollResetKeep, 1.5 s is
            // enough for the motor to take back control with its capsule on again.
            EngineLoop.RunFor(3f);
            Assert.True(ragdoll.IsRagdollActive);
            ragdoll.RagdollResetKeep();
            EngineLoop.RunFor(1.5f);
            Assert.False(ragdoll.IsRagdollActive);
            Assert.False(controller.IsRagdolled);
            Assert.True(motor.Capsule.enabled);
        }

        [Fact]
        public void AMotorCharacterIgnoresInputWhileRagdolledUntilItHasGotUp()
        {
            Engine.Fresh();
            Physics.gravity = Vector3.zero;
            KinematicMotorTests.Floor();
            var scene = Engine.SceneRoot();
            var controller = Ragdolled<YuKimRagdollController>(scene, go => KinematicCharacterTests.AddCharacter(go));
            var character = controller.GetComponent<YuKimCharacter>();
            var finished = 0;
            controller.OnRagdollFinish += () => finished++;
            EngineLoop.RunFor(0.3f);

            character.Motor.NotifyExternalHit(Vector3.forward, 1f);
            controller.GetComponent<TaltaLorRagdoll>().RagdollResetKeep();
            var forward = new YuKimMotorInputs { MoveDirection = Vector3.forward, RotateDirection = Vector3.forward };
            var start = character.Motor.TransientPosition;
            // Input is applied frame by frame until the ragdoll finishes, with 10 s of game time
            // as a limit. The motor's velocity must stay zero on every frame of that wait.
            while (finished == 0 && Time.time < 10f)
            {
                KinematicCharacterTests.Play(character, EngineLoop.FrameTime, forward);
                Assert.Equal(Vector3.zero, character.Motor.BaseVelocity);
            }

            Assert.Equal(1, finished);
            // Once the ragdoll has finished exactly once, half a second of the same input moves
            // the character forward faster than one unit per second.
            KinematicCharacterTests.Play(character, 0.5f, forward);
            Assert.True(character.Motor.BaseVelocity.z > 1f);
        }
    }
}

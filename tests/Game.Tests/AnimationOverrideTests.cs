/*
 * Checks the animation override component and its config. The tests cover building an override
 * controller over a base controller, swapping in clips from an animation set, and the speeds and
 * blend values the config computes from movement. Config fills a ScriptableObject's private fields
 * and gives it a fresh speed blend profile when none is passed. Character puts an Animator and the
 * override on one root, optionally adding the input example driver, and each test activates the
 * root so the override sets itself up.
 */
using Solbetor.Animation;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Game.Tests
{
    public class AnimationOverrideTests
    {
        /// <summary>
        /// Clips are marked looping. The given length decides how fast normalized time advances.
        /// </summary>
        private static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length, isLooping = true };

        private static YuAnAnimationOverrideConfig Config(RuntimeAnimatorController baseController, YuAnAnimationSetConfig set = null,
                                                          YuAnSpeedBlendProfileConfig profile = null)
        {
            var config = ScriptableObject.CreateInstance<YuAnAnimationOverrideConfig>();
            Engine.Set(config, "_baseAnimatorController", baseController);
            Engine.Set(config, "_animationSets", set);
            Engine.Set(config, "_speedBlendProfile", profile ?? ScriptableObject.CreateInstance<YuAnSpeedBlendProfileConfig>());
            return config;
        }

        /// <summary>A character as its prefab holds it: the override and its dispatcher on the root, the Animator on it.</summary>
        private static (GameObject Root, Animator Animator) Character(YuAnAnimationOverrideConfig config, bool withDriver = false)
        {
            var root = Engine.SceneRoot();
            var animator = root.AddComponent<Animator>();
            Engine.Set(root.AddComponent<YuAnAnimationOverride>(), "_config", config);
            if (withDriver) root.AddComponent<YuAnAnimationInputExample>();
            return (root, animator);
        }

        [Fact]
        public void OnAwakeTheAnimatorGetsAnOverrideOfTheBaseControllerAndIdlePlaysTheSetsClip()
        {
            Engine.Fresh();
            var baseController = new RuntimeAnimatorController().AddState(0, "Idle", clip: Clip(YuAnLocomotionClips.Standing_Idle1, 1f));
            var mine = Clip("MyIdle", 2.5f);
            var set = ScriptableObject.CreateInstance<YuAnAnimationSetConfig>();
            Engine.Set(set, "_clips", new TaltaLorSerializableDictionary<string, AnimationClip> { [YuAnLocomotionClips.Standing_Idle1] = mine });
            var (root, animator) = Character(Config(baseController, set));
            root.SetActive(true);

            // The override controller wraps the same base controller object, and the set's clip
            // replaces the one filed under the Standing_Idle1 name.
            var controller = Assert.IsType<AnimatorOverrideController>(animator.runtimeAnimatorController);
            Assert.Same(baseController, controller.runtimeAnimatorController);
            Assert.Same(mine, controller[YuAnLocomotionClips.Standing_Idle1]);
            EngineLoop.RunFor(1.25f);
            // The swapped clip is 2.5 s long, so after 1.25 s its normalized time is about 0.5.
            // The base clip's 1 s length would give about 1.25.
            Assert.InRange(animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.45f, 0.55f);
        }

        [Theory]
        [InlineData("Sprint", 6.7f, 3f)]
        [InlineData("Walk", 1.6f, 1f)]
        public void MovingForwardWithSprintOrWalkMovesAtItsSpeedAndBlend(string modifier, float speed, float blend)
        {
            Engine.Boot();
            Engine.Fresh();
            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var (root, animator) = Character(Config(new RuntimeAnimatorController().AddState(0, "Locomotion")), true);
            root.SetActive(true);

            // Holds forward plus the modifier key for two seconds so the speed can settle. Sprint
            // expects speed 6.7 with blend 3, and Walk expects 1.6 with blend 1.
            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            Keyboard.current.Press(modifier);
            EngineLoop.RunFor(2f);

            var mover = root.GetComponent<TaltaLorTransformMover>();
            Assert.Equal(speed, mover.Velocity.magnitude, 3);
            Assert.True(root.transform.position.z > 0f);
            Assert.Equal(blend, animator.GetFloat(YuAnLocomotionParams.VelocityBlend), 3);
        }
    
        [Fact]
        public void TargetSpeedIsWalkForPureSidewaysRunForDiagonalOrBackAndSprintOnlyStraightAhead()
        {
            Engine.Fresh();
            var config = Config(null);
            var look = Vector3.forward;
            // With the third argument true, expected speeds are: pure sideways 1.6, diagonal 4.0,
            // back 4.0, forward 6.7, zero input 0. Forward with the third argument false gives
            // 4.0. So 6.7 is returned only for straight ahead with the flag set.
            Assert.Equal(1.6f, config.CalculateTargetSpeed(Vector3.right, look, true, false));
            Assert.Equal(4.0f, config.CalculateTargetSpeed(new Vector3(1f, 0f, 1f), look, true, false));
            Assert.Equal(4.0f, config.CalculateTargetSpeed(Vector3.back, look, true, false));
            Assert.Equal(4.0f, config.CalculateTargetSpeed(Vector3.forward, look, false, false));
            Assert.Equal(6.7f, config.CalculateTargetSpeed(Vector3.forward, look, true, false));
            Assert.Equal(0f, config.CalculateTargetSpeed(Vector3.zero, look, true, false));
        }

        [Fact]
        public void UnorderedProfileSpeedsBlendToZero()
        {
            Engine.Fresh();
            var profile = ScriptableObject.CreateInstance<YuAnSpeedBlendProfileConfig>();
            // Only speedRun is changed, to 1, and the other profile speeds keep their defaults.
            // The blend for a forward velocity of 3 is then expected to be 0.
            profile.speedRun = 1f;
            var velocity = new Vector3(0f, 0f, 3f);
            Assert.Equal(0f, Config(null, profile: profile).CalcAnimationState(TaltaLorRotationMode.Velocity, velocity, velocity).VelocityBlend);
        }

        [Fact]
        public void AnOverrideConfigWithoutBaseControllerLogsAnErrorAndLeavesTheAnimatorsController()
        {
            Engine.Fresh();
            var own = new RuntimeAnimatorController().AddState(0, "Idle");
            var (root, animator) = Character(Config(null));
            animator.runtimeAnimatorController = own;
            // Engine.Errors collects the error log written while the root is activated, which is
            // when the override sets up.
            var log = Engine.Errors(() => root.SetActive(true));

            Assert.Contains("YuAnAnimationOverride requires a RuntimeAnimatorController", log);
            // With no base controller, the animator keeps the controller it already had instead of
            // getting an override.
            Assert.Same(own, animator.runtimeAnimatorController);
        }
}
}

/*
 * Exercises the camera rig's edge rules: switching to the view already in force, a second rebind
 * while one runs, pitch past its limit, no-clip mode, unbinding rotation from a source that never
 * bound it, and a group target given null or repeated players. Most tests start from Rigged. The
 * other helpers come from CameraTests through the static using.
 */
using Solbetor.ExtCamera;
using UnityEngine;
using Xunit;
using static Game.Tests.CameraTests;

namespace Game.Tests
{
    public class CameraRuleTests
    {
        /// <summary>
        /// Builds the standard scene with Hero at the origin as tracking parent, then settles it
        /// for 0.1 s, so each test starts in the Default view with the camera already placed. The
        /// root is activated only after the rig and character exist, so they wake together.
        /// </summary>
        private static YuCaCameraManager Rigged(out GameObject root, out Transform character)
        {
            Engine.Fresh();
            root = Scene();
            var manager = Rig(root);
            character = Character(root, "Hero", Vector3.zero);
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);
            Run(manager, 0.1f);
            return manager;
        }

        [Fact]
        public void SwitchingToTheCurrentViewReturnsFalseAndRaisesNothing()
        {
            var manager = Rigged(out _, out _);
            var changes = 0;
            manager.OnCameraViewChanged += _ => changes++;

            Assert.False(manager.SetCameraView(YuCaCameraView.Default));
            Assert.Equal(0, changes);
            Assert.True(manager.SetCameraView(YuCaCameraView.Aim));
            // PlayerAim while Aim is live is expected to count as no change: it returns false and
            // raises no second event, so changes stays at 1.
            Assert.False(manager.SetCameraView(YuCaCameraView.PlayerAim));
            Assert.Equal(1, changes);
        }

        [Fact]
        public void ASecondRebindWhileOneRunsIsIgnored()
        {
            var manager = Rigged(out var root, out _);
            var second = Character(root, "Second", new Vector3(10, 0, 0));
            var third = Character(root, "Third", new Vector3(-10, 0, 0));
            var begins = 0;
            manager.OnCameraRebindBegin += _ => begins++;

            manager.RebindTrackingTargetParent(second);
            // This request arrives while the first rebind still runs. After 1.5 s the target root
            // must sit under second, not third, and only one begin event may have fired.
            manager.RebindTrackingTargetParent(third);
            Run(manager, 1.5f);

            Assert.False(manager.IsRebinding);
            Assert.Equal(1, begins);
            Assert.Same(second, manager.ActiveTrackingTargetSub.TrackingTargetRoot.transform.parent);
        }

        [Fact]
        public void PitchPastTheLimitReadsBackClamped()
        {
            var sub = Rigged(out _, out _).ActiveTrackingTargetSub;

            sub.CameraPitch = 200f;
            // The Default config's pitch range is −80..80 from View's defaults, so 200 reads back
            // as 80 and −200 as −80.
            Assert.Equal(80f, sub.CameraPitch);
            sub.CameraPitch = -200f;
            Assert.Equal(-80f, sub.CameraPitch);
        }

        [Fact]
        public void NoClipModeTurnsAvoidanceOffOnEveryViewAndBackOnWhenCleared()
        {
            var manager = Rigged(out _, out _);
            manager.SetCameraView(YuCaCameraView.Aim);
            var follow = manager.ActiveRuntime.ThirdPersonFollow;
            Assert.True(follow.AvoidObstacles.Enabled);

            manager.NoClipMode = true;
            // One frame is stepped before checking, so the flag may take effect on the next update
            // rather than in the setter. Both the live Aim runtime and the idle Default one must
            // lose avoidance.
            EngineLoop.Step();
            Assert.False(follow.AvoidObstacles.Enabled);
            Assert.False(manager.GetRuntime(YuCaCameraView.Default).ThirdPersonFollow.AvoidObstacles.Enabled);

            manager.NoClipMode = false;
            EngineLoop.Step();
            Assert.True(follow.AvoidObstacles.Enabled);
        }

        [Fact]
        public void UnbindingByAnotherSourceLeavesTheBindingInPlace()
        {
            var manager = Rigged(out var root, out _);
            var platform = Engine.Child(root, "Platform").transform;
            var other = Engine.Child(root, "Other").transform;
            manager.BindRotation(platform, YuCaRotationBindingMode.FollowSourceRotation);

            // other never bound anything, so this unbind must not drop platform's binding. The 90°
            // turn afterwards shows the camera still follows it.
            manager.UnbindRotation(other);
            platform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Run(manager, 0.1f);

            Assert.True(manager.ActiveTrackingTargetSub.IsPlatformRotationBound);
            Assert.Equal(90f, Yaw(Camera.main.transform), 1);
        }

        [Fact]
        public void MultipleCameraTargetIgnoresANullPlayerAndCountsARepeatedOneOnce()
        {
            Engine.Fresh();
            var root = Scene();
            var group = Engine.Child(root, "Players").AddComponent<YuCaMultipleCameraTarget>();
            var one = Engine.Child(root, "One", new Vector3(0, 0, 0)).transform;
            var two = Engine.Child(root, "Two", new Vector3(6, 0, 3)).transform;
            root.SetActive(true);

            group.AddPlayer(null);
            group.AddPlayer(one);
            group.AddPlayer(one);
            group.AddPlayer(two);
            EngineLoop.Step();

            // With one counted once, the centre of (0,0,0) and (6,0,3) is (3,0,1.5). Counting it
            // twice would give ((0+0+6)/3, 0, (0+0+3)/3) = (2,0,1), and the null player must add
            // nothing.
            Assert.True(new Vector3(3, 0, 1.5f) == group.transform.position);
        }
    }
}

/*
 * Tests how the camera follows its tracking target: a rebind that moves the view to another
 * character through the Temporary camera, rotation bound to a platform, a group target placed at
 * the centre of its players, and per-view showing and hiding of a character's parts. All use the
 * fixtures from CameraTests. The visibility test runs no frames, so its expectations must hold as
 * soon as the view-changed event is raised.
 */
using System.Collections.Generic;
using Solbetor.Core;
using Solbetor.ExtCamera;
using UnityEngine;
using Xunit;
using static Game.Tests.CameraTests;

namespace Game.Tests
{
    public class CameraTrackingTests
    {
        [Fact]
        public void RebindMovesTheViewToAnotherCharacterThroughTemporaryWithoutACut()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var first = Character(root, "First", Vector3.zero);
            var second = Character(root, "Second", new Vector3(10, 0, 0));
            root.SetActive(true);
            manager.SetTrackingTargetParent(first);
            Run(manager, 0.2f);
            var main = Camera.main.transform;

            manager.RebindTrackingTargetParent(second);

            Assert.True(manager.IsRebinding);
            Assert.NotNull(GameObject.Find("▶ Temporary"));
            var defaultSub = manager.GetRuntime(YuCaCameraView.Default).TrackingTargetSub;
            var last = main.position;
            var largestStep = 0f;
            // The 300-frame cap ends the loop if the rebind never finishes; the assert after the
            // loop then fails instead of the test hanging.
            for (var frame = 0; manager.IsRebinding && frame < 300; frame++)
            {
                // Each frame feeds a sideways look input. While rebinding, the Default view's yaw
                // must stay 0, so look input is expected not to turn it.
                Run(manager, EngineLoop.FrameTime, new YuCaCameraIntent { LookVector = new Vector2(10, 0) });
                largestStep = Mathf.Max(largestStep, Vector3.Distance(last, main.position));
                last = main.position;
                if (manager.IsRebinding) Assert.Equal(0f, defaultSub.CameraYaw);
            }

            Assert.False(manager.IsRebinding);
            Assert.NotNull(GameObject.Find("▶ Default"));
            // A per-frame jump under 2 units counts as no cut, measured against the 10-unit gap
            // between the characters.
            Assert.True(largestStep < 2f, $"camera jumped {largestStep}");
            Run(manager, 0.1f);
            // Whatever yaw the Default view holds after the rebind, the camera must sit 6 back at
            // pitch 20 from second's pivot (10,1.5,0).
            Near(Behind(second.position + RootOffset, defaultSub.CameraYaw, 20f, 6f), main.position);
        }

        [Fact]
        public void BoundViewTurnsWithItsPlatformAndKeepsItsHeadingWhenUnbound()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var character = Character(root, "Hero", Vector3.zero);
            var platform = Engine.Child(root, "Platform").transform;
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);
            Run(manager, 0.2f);
            var main = Camera.main.transform;

            // YawOnly takes only the platform's heading. The platform's 30° pitch must not reach
            // the camera, which keeps the config pitch of 20.
            manager.BindRotation(platform, YuCaRotationBindingMode.YawOnly);
            platform.rotation = Quaternion.Euler(30f, 90f, 0f);
            Run(manager, 0.1f);
            Assert.Equal(90f, Yaw(main), 1);
            Assert.Equal(20f, main.rotation.eulerAngles.x, 1);

            manager.UnbindRotation(platform);
            // Turning the platform to 180° after unbinding must not move the camera, which keeps
            // the 90° heading it had while bound.
            platform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Run(manager, 0.5f);
            Assert.Equal(90f, Yaw(main), 1);
            Assert.False(manager.ActiveTrackingTargetSub.IsPlatformRotationBound);
        }

        [Fact]
        public void MultipleCameraTargetKeepsTheViewOnItsPlayersCentre()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var group = Engine.Child(root, "Players").AddComponent<YuCaMultipleCameraTarget>();
            // Gives the group a collider, as Character gives each character a capsule.
            group.gameObject.AddComponent<SphereCollider>();
            var one = Character(root, "One", Vector3.zero);
            var two = Character(root, "Two", new Vector3(4, 0, 2));
            root.SetActive(true);
            group.AddPlayer(one);
            group.AddPlayer(two);
            manager.SetTrackingTargetParent(group.transform);

            Run(manager, 0.1f);
            // The average of (0,0,0) and (4,0,2) is (2,0,1), so the expected pivot is (2,1.5,1).
            Assert.True(new Vector3(2, 0, 1) == group.transform.position);
            Near(Behind(new Vector3(2, 1.5f, 1), 0f, 20f, 6f), Camera.main.transform.position);

            two.position = new Vector3(8, 0, 2);
            // With one removed and two moved, the centre is two's own position, (8,0,2).
            group.RemovePlayer(one);
            Run(manager, 0.1f);
            Near(Behind(new Vector3(8, 1.5f, 2), 0f, 20f, 6f), Camera.main.transform.position);
        }

        [Fact]
        public void TrackingCameraVisibilityShowsAndHidesPerView()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var character = Character(root, "Hero", Vector3.zero);
            var body = Engine.Child(character.gameObject, "Body");
            var scope = Engine.Child(character.gameObject, "Scope");
            var visibility = character.gameObject.AddComponent<YuCaTrackingCameraVisibility>();
            var show = new TaltaLorSerializableDictionary<YuCaCameraView, List<GameObject>>
            {
                { YuCaCameraView.Default, new List<GameObject> { body } },
                { YuCaCameraView.Aim, new List<GameObject> { scope } },
            };
            var hide = new TaltaLorSerializableDictionary<YuCaCameraView, List<GameObject>>
            {
                { YuCaCameraView.Default, new List<GameObject> { scope } },
                { YuCaCameraView.Aim, new List<GameObject> { body } },
            };
            // Default shows body and hides scope; Aim does the reverse.
            Engine.Set(visibility, "_showObjects", show);
            Engine.Set(visibility, "_hideObjects", hide);
            root.SetActive(true);
            manager.OnCameraViewChanged += visibility.SetCameraView;
            manager.SetTrackingTargetParent(character);

            manager.CameraSwitchViewAimDefault(true);
            Assert.True(scope.activeSelf);
            Assert.False(body.activeSelf);

            manager.CameraSwitchViewAimDefault(false);
            Assert.True(body.activeSelf);
            Assert.False(scope.activeSelf);

            // Death has no entry in either dictionary, so the parts keep the state the switch back
            // to Default left.
            manager.SetCameraView(YuCaCameraView.Death);
            Assert.True(body.activeSelf);
            Assert.False(scope.activeSelf);
        }
    }
}

/*
 * Drives the camera rig through simulated mouse and keyboard input, reusing the scene, rig,
 * character and measurement helpers imported statically from CameraTests. The first test checks
 * orbit easing, pitch and zoom limits, an external zoom source and holding aim. The second checks
 * that cycling between two rigs moves the live marker and input to the selected rig only.
 */
using Solbetor.ExtCamera;
using Solbetor.ExtInput;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Game.Tests.CameraTests;

namespace Game.Tests
{
    public class CameraInputTests
    {
        private static GameObject InputScene()
        {
            Engine.Boot();
            Engine.Fresh();
            return Scene();
        }

        [Fact]
        public void LookOrbitsTheCharacterEasingInZoomStaysInRangeAndAimHeldGivesAim()
        {
            var root = InputScene();
            var manager = Rig(root, Configs(View("Default", 50f, 6f, 20f, -30f, 45f)), driven: false);
            var character = Character(root, "Hero", Vector3.zero);
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);
            EngineLoop.Step();
            var main = Camera.main.transform;

            Mouse.current.Set("Look", new Vector2(2f, 0f));
            EngineLoop.Step();
            // One frame of look input turns the yaw by less than the full 2, which shows the
            // ease-in. Half a second later the yaw is between 50 and 62 degrees, at distance 6
            // from the root offset.
            Assert.InRange(Yaw(main), 0.1f, 1.9f);
            EngineLoop.RunFor(0.5f);
            Assert.InRange(Yaw(main), 50f, 62f);
            Assert.Equal(6f, Vector3.Distance(RootOffset, main.position), 2);

            Mouse.current.Set("Look", new Vector2(0f, -10f));
            EngineLoop.RunFor(1f);
            // A strong downward look held for a second stops at a pitch of 45 degrees.
            Assert.Equal(45f, main.rotation.eulerAngles.x, 1);

            Mouse.current.Set("Look", Vector2.zero);
            Mouse.current.Set("Zoom", -1f);
            // Zoom −1 pushes the camera out to distance 10 and zoom +1 pulls it in to 2, so the
            // distance stays between 2 and 10.
            EngineLoop.RunFor(1.5f);
            Assert.Equal(10f, Vector3.Distance(RootOffset, main.position), 2);
            Mouse.current.Set("Zoom", 1f);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(2f, Vector3.Distance(RootOffset, main.position), 2);
            Mouse.current.Set("Zoom", 0f);
            // ExternalZoomFunc feeds zoom instead of the mouse. It is cleared before the asserts,
            // because YuInInput.PlayerDefault is static and the function would otherwise carry
            // into other tests.
            YuInInput.PlayerDefault.ExternalZoomFunc = () => -1f;
            EngineLoop.RunFor(1.5f);
            YuInInput.PlayerDefault.ExternalZoomFunc = null;
            Assert.Equal(10f, Vector3.Distance(RootOffset, main.position), 2);
            // Zooming leaves the yaw unchanged.
            Assert.InRange(Yaw(main), 50f, 62f);

            // Holding AimCamera switches the view to Aim, and an object named with the ▶ marker
            // then exists for it. Releasing the button returns the view to Default.
            Mouse.current.Press("AimCamera");
            EngineLoop.Step();
            Assert.Equal(YuCaCameraView.Aim, manager.CameraView);
            Assert.NotNull(GameObject.Find("▶ Aim"));
            Mouse.current.Release("AimCamera");
            EngineLoop.Step();
            Assert.Equal(YuCaCameraView.Default, manager.CameraView);
        }

        [Fact]
        public void SelectRightAndLeftCycleTheRigsAndOnlyTheLiveRigTakesInput()
        {
            var root = InputScene();
            var system = Engine.Child(root, "Cameras").AddComponent<YuCaCameraSystem>();
            system.gameObject.AddComponent<YuCaCameraSystemInput>();
            var first = Rig(system.gameObject, driven: false, name: "Rig A");
            var second = Rig(system.gameObject, driven: false, name: "Rig B");
            var hero = Character(root, "Hero", Vector3.zero);
            var rival = Character(root, "Rival", new Vector3(20, 0, 0));
            root.SetActive(true);
            first.SetTrackingTargetParent(hero);
            second.SetTrackingTargetParent(rival);
            EngineLoop.Step();

            // The live rig's name gets the ▶ prefix, and only that rig's input is enabled.
            Assert.Equal("▶ Rig A", first.name);
            Assert.True(first.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
            Assert.False(second.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);

            // SelectRight is held for two frames, then 0.6 seconds let the camera settle behind
            // the rival.
            Keyboard.current.Press("SelectRight");
            EngineLoop.Step(2);
            Keyboard.current.Release("SelectRight");
            EngineLoop.RunFor(0.6f);
            Assert.Equal("Rig A", first.name);
            Assert.Equal("▶ Rig B", second.name);
            Assert.False(first.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
            Assert.True(second.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
            Near(Behind(rival.position + RootOffset, 0f, 20f, 6f), Camera.main.transform.position);

            Keyboard.current.Press("SelectLeft");
            EngineLoop.Step(2);
            Keyboard.current.Release("SelectLeft");
            EngineLoop.Step();
            // After the two SelectLeft presses, the assertions expect Rig B to be live again and
            // to be the cycle's current rig.
            Keyboard.current.Press("SelectLeft");
            EngineLoop.Step(2);
            Assert.Equal("▶ Rig B", second.name);
            Assert.Same(second, system.Cycle.Current);

            var cycling = system.GetComponent<YuCaCameraSystemInput>();
            // Turning off the system's input also turns off the live rig's input. Turning it back
            // on re-enables only the live rig's input.
            cycling.IsInputEnabled = false;
            Assert.False(second.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
            cycling.IsInputEnabled = true;
            Assert.True(second.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
            Assert.False(first.GetComponent<YuCaCameraManagerInput>().IsInputEnabled);
        }
    }
}

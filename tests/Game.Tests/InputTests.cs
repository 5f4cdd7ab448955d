/*
 * Exercises the shared default player input end to end. Simulated keyboard, mouse, gamepad and
 * touch input goes through engine steps and is read back as vectors, per-frame flags and
 * snapshots. The tests also cover switching between the player and UI maps, global blocking,
 * gamepad pairing as devices come and go, pausing through the time scale, joystick geometry and
 * the fly-camera icons. Because the input object lives for the whole process, tests that change
 * devices, settings, handlers, external funcs or the active map undo it in finally blocks.
 */
using System;
using System.IO;
using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The default player input lives for the whole process, as for one run of the game: each test leaves its maps,
    /// devices, external funcs and sensitivities as it found them.
    /// </summary>
    public class InputTests
    {
        /// <summary>
        /// Calls Boot before Fresh and returns the process-wide default player, so every test works
        /// on the same input object.
        /// </summary>
        private static YuInPlayerInput Player()
        {
            Engine.Boot();
            Engine.Fresh();
            return YuInInput.PlayerDefault;
        }

        /// <summary>
        /// Captures everything written to Console.Out while the action runs. The previous writer is
        /// restored in finally, so a throwing action cannot leave output redirected for later
        /// tests.
        /// </summary>
        private static string Log(Action action)
        {
            var previous = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }

            return log.ToString();
        }

        /// <summary>
        /// Pointer event with no event system, carrying only a screen position and a pointer id.
        /// </summary>
        private static PointerEventData Pointer(Vector2 position, int id = 0) => new PointerEventData(null) { position = position, pointerId = id };

        [Fact]
        public void JumpFromTheKeyboardIsDownInItsFrameOnlyAndMoveGivesTheMoveVector()
        {
            var input = Player();
            Assert.True(input.HasKeyboard && input.HasMouse);
            Assert.True(input.IsPlayerInputEnabled);

            // Press and Set act on named controls of the current device, and the reads below come
            // only after a Step.
            Keyboard.current.Press("Jump");
            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            EngineLoop.Step();
            var snapshot = input.GetInputSnapshot();
            Assert.True(input.IsJumpDown);
            Assert.True(snapshot.JumpDown && snapshot.JumpHold);
            Assert.Equal(new Vector2(0f, 1f), input.MoveVector);

            // A second step with Jump still held clears the down flag while hold stays true, so
            // down is a one-frame edge.
            EngineLoop.Step();
            snapshot = input.GetInputSnapshot();
            Assert.False(snapshot.JumpDown);
            Assert.True(snapshot.JumpHold);

            Keyboard.current.Release("Jump");
            EngineLoop.Step();
            Assert.False(input.GetInputSnapshot().JumpHold);
        }

        [Fact]
        public void AGamepadActionMakesItTheActiveTypeAndItsSensitivitiesScaleWhileTheMouseUsesTheKeyboardOne()
        {
            var input = Player();
            // The pad exists for this test only and is removed in finally, so later tests see just
            // the keyboard and mouse.
            var pad = InputSystem.AddDevice<Gamepad>("Pad");
            var changes = 0;
            void Count(YuInPlayerInput.YuInInputType _) => changes++;
            input.OnActiveInputTypeChanged += Count;
            try
            {
                // Sensitivities are set on the shared settings, and the finally block resets all
                // three to 1.
                YuInInput.GamepadSettings.MoveSensitivity = 1.5f;
                YuInInput.GamepadSettings.LookSensitivity = 2f;
                YuInInput.KeyboardMouseSettings.LookSensitivity = 0.5f;

                pad.Set("Move", new Vector2(0f, 1f));
                pad.Set("Look", new Vector2(1f, 0f));
                // After one step with pad input the active type is Gamepad and the handler fired
                // once. Move (0,1) times 1.5 gives (0,1.5), and look (1,0) times 2 gives (2,0).
                EngineLoop.Step();
                Assert.Equal(YuInPlayerInput.YuInInputType.Gamepad, input.ActiveInputType);
                Assert.Equal(1, changes);
                Assert.Equal(new Vector2(0f, 1.5f), input.MoveVector);
                Assert.Equal(new Vector2(2f, 0f), input.LookVector);

                // Mouse look (4,0) switches back to keyboard-mouse and uses that type's 0.5
                // sensitivity, giving (2,0) rather than the pad's factor.
                Mouse.current.Set("Look", new Vector2(4f, 0f));
                EngineLoop.Step();
                Assert.Equal(YuInPlayerInput.YuInInputType.KeyboardMouse, input.ActiveInputType);
                Assert.Equal(new Vector2(2f, 0f), input.LookVector);

                // The look sensitivity set above is expected in PlayerPrefs under this key, and a
                // new settings object reads it back, so the value outlives the instance.
                Assert.Equal(2f, PlayerPrefs.GetFloat("Input.Gamepad.LookSensitivity", 0f));
                Assert.Equal(2f, new YuInGamepadSettings().LookSensitivity);
            }
            finally
            {
                input.OnActiveInputTypeChanged -= Count;
                YuInInput.GamepadSettings.MoveSensitivity = 1f;
                YuInInput.GamepadSettings.LookSensitivity = 1f;
                YuInInput.KeyboardMouseSettings.LookSensitivity = 1f;
                InputSystem.RemoveDevice(pad);
            }
        }

        [Fact]
        public void PTogglesTheTimeScaleAndDisablingWhilePausedResumes()
        {
            Player();
            var root = Engine.SceneRoot();
            var pause = root.AddComponent<YuInPauseInputMono>();
            root.SetActive(true);

            // Each tap of P flips the time scale between 0 and 1.
            Engine.Tap("KeyP");
            Assert.Equal(0f, Time.timeScale);
            Engine.Tap("KeyP");
            Assert.Equal(1f, Time.timeScale);
            // Pausing a third time and then disabling the component is expected to restore the
            // time scale to 1, so a disabled pauser leaves the game running.
            Engine.Tap("KeyP");
            pause.enabled = false;
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void InTheUiMapJumpReadsNothingSubmitWorksAndPauseFollowsTheLiveMapUntilUnblocked()
        {
            var input = Player();
            var root = Engine.SceneRoot();
            var switcher = root.AddComponent<YuInPlayerDefaultSwitchMap>();
            root.SetActive(true);
            try
            {
                // In the UI map Jump is not read while Submit and Pause are. The pause down state
                // comes from the UI map, since the player map's pause action is not pressed.
                switcher.SwitchToUI();
                Keyboard.current.Press("Jump");
                Keyboard.current.Press("Submit");
                Keyboard.current.Press("Pause");
                EngineLoop.Step();
                var snapshot = input.GetInputSnapshot();
                Assert.False(input.IsJumpDown || snapshot.JumpHold);
                Assert.True(snapshot.UiSubmitDown);
                Assert.True(input.IsPauseDown && snapshot.PauseDown);
                Assert.False(input.PauseInPlayer.IsPressed());

                // BlockAll turns off both maps. UnblockAll turns back on only the UI map, the one
                // that was live before blocking.
                YuInInput.BlockAll();
                Assert.False(input.IsUiInputEnabled || input.IsPlayerInputEnabled);
                YuInInput.UnblockAll();
                Assert.True(input.IsUiInputEnabled);
                Assert.False(input.IsPlayerInputEnabled);

                // Back in the player map, Pause is released and stepped before the new press, so
                // the press counts as this frame's press in the player map and not as a continued
                // hold.
                switcher.SwitchToPlayer();
                Keyboard.current.Release("Pause");
                EngineLoop.Step();
                Keyboard.current.Press("Pause");
                EngineLoop.Step();
                Assert.True(input.IsPauseDown);
                Assert.True(input.PauseInPlayer.WasPressedThisFrame());
            }
            finally
            {
                // Leaves the shared input on the player map even if an assertion fails.
                switcher.SwitchToPlayer();
            }
        }

        [Fact]
        public void AGamepadConnectedAfterTheStartIsPairedASecondIsNotAndAfterTheFirstIsRemovedANewOneIs()
        {
            var input = Player();
            // Declared outside try so finally can remove whichever pads were added.
            Gamepad first = null, second = null, third = null;
            try
            {
                // The first pad added after start-up is paired with the user and logged.
                var log = Log(() => first = InputSystem.AddDevice<Gamepad>("Pad 1"));
                Assert.Contains("[YuInInput] Gamepad paired: Pad 1", log);
                Assert.True(input.HasGamepad);

                // A second pad while one is already paired is not logged and not paired, and its
                // Jump does not reach the player.
                log = Log(() => second = InputSystem.AddDevice<Gamepad>("Pad 2"));
                Assert.DoesNotContain("Pad 2", log);
                Assert.DoesNotContain(second, input.User.pairedDevices);

                second.Press("Jump");
                EngineLoop.Step();
                Assert.False(input.IsJumpDown);

                // Removing the paired pad logs it as unavailable and unpairs it. The next pad
                // added (Pad 3) is then paired and drives Jump.
                log = Log(() => InputSystem.RemoveDevice(first));
                Assert.Contains("[YuInInput] Gamepad unavailable: Pad 1", log);
                Assert.DoesNotContain(first, input.User.pairedDevices);

                log = Log(() => third = InputSystem.AddDevice<Gamepad>("Pad 3"));
                Assert.Contains("[YuInInput] Gamepad paired: Pad 3", log);
                third.Press("Jump");
                EngineLoop.Step();
                Assert.True(input.IsJumpDown);
            }
            finally
            {
                // Removes the pads so later tests see only the keyboard and mouse.
                InputSystem.RemoveDevice(first);
                InputSystem.RemoveDevice(second);
                InputSystem.RemoveDevice(third);
            }
        }

        [Fact]
        public void TouchControlsDriveMoveLookAndJump()
        {
            var input = Player();
            var root = Engine.SceneRoot();
            // Builds the touch UI under a canvas: a fixed joystick with a background and nested
            // handle, a look area and two hold buttons.
            var canvas = Engine.Child(root, "Canvas").AddComponent<Canvas>();
            var stickGo = Engine.Child(canvas.gameObject, "Joystick");
            stickGo.AddComponent<RectTransform>();
            var joystick = stickGo.AddComponent<YuInFixedJoystick>();
            joystick.background = Engine.Child(stickGo, "Background").AddComponent<RectTransform>();
            joystick.handle = Engine.Child(joystick.background.gameObject, "Handle").AddComponent<RectTransform>();
            var area = Engine.Child(canvas.gameObject, "Area").AddComponent<YuInTouchArea>();
            var interact = Engine.Child(canvas.gameObject, "Interact").AddComponent<YuInTouchHoldButton>();
            var jump = Engine.Child(canvas.gameObject, "Jump").AddComponent<YuInTouchHoldButton>();
            var controller = Engine.Child(root, "Controller").AddComponent<YuInInputTouchController>();
            // The controller's private fields are set by name. With _registerOnAwake true it is
            // expected to register with the default player once the root goes active, and finally
            // unregisters it.
            Engine.Set(controller, "_canvas", canvas);
            Engine.Set(controller, "_joystick", joystick);
            Engine.Set(controller, "_touchArea", area);
            Engine.Set(controller, "_interactButton", interact);
            Engine.Set(controller, "_jumpButton", jump);
            Engine.Set(controller, "_registerOnAwake", true);
            root.SetActive(true);
            try
            {
                // One step runs before the joystick background position is read.
                EngineLoop.Step();
                var centre = (Vector2)joystick.background.position;
                // A pointer 50 units right of centre gives move (0.5,0), and releasing it returns
                // move to zero.
                joystick.OnPointerDown(Pointer(centre + new Vector2(50f, 0f)));
                Assert.Equal(new Vector2(0.5f, 0f), input.MoveVector);
                joystick.OnPointerUp(Pointer(centre));
                Assert.Equal(Vector2.zero, input.MoveVector);

                // Dragging from (10,10) to (30,20) moves the pointer by (20,10), and look reads
                // (4,2), one fifth of that. The immediate second read is zero, so one read uses up
                // the touch look delta.
                area.OnPointerDown(Pointer(new Vector2(10f, 10f), 1));
                area.OnDrag(Pointer(new Vector2(30f, 20f), 1));
                Assert.Equal(new Vector2(4f, 2f), input.LookVector);
                Assert.Equal(Vector2.zero, input.LookVector);

                // Jump down reads true once and then false. A press released before any read still
                // reports one jump down.
                jump.OnPointerDown(Pointer(Vector2.zero));
                Assert.True(input.IsJumpDown);
                Assert.False(input.IsJumpDown);
                jump.OnPointerDown(Pointer(Vector2.zero));
                jump.OnPointerUp(Pointer(Vector2.zero));
                Assert.True(input.IsJumpDown);
            }
            finally
            {
                controller.UnRegisterPlayerInput(input);
            }
        }

        [Fact]
        public void WithAimHeldMoveAndLookReachTheFlyCameraAndTheIconsLight()
        {
            Player();
            var root = Engine.SceneRoot();
            var view = Engine.Child(root, "View").AddComponent<YuInFlyCameraInputView>();
            view.keyboardArrows = Engine.Child(view.gameObject, "Arrows").AddComponent<Image>();
            view.mouseMove = Engine.Child(view.gameObject, "MouseMove").AddComponent<Image>();
            view.mouseRight = Engine.Child(view.gameObject, "MouseRight").AddComponent<Image>();
            var flyInput = Engine.Child(root, "FlyInput").AddComponent<YuInFlyCameraInput>();
            Engine.Set(flyInput, "_view", view);
            root.SetActive(true);
            // Fly-camera values are read through the camera interface.
            ITaltaLorFlyCameraInput camera = flyInput;

            // Move and look are set but aim is not held, so the keyboard icon stays in the
            // no-input colour.
            Keyboard.current.Set("Move", new Vector2(1f, 0f));
            Mouse.current.Set("Look", new Vector2(2f, -1f));
            EngineLoop.Step();
            Assert.Equal(view.colorNoInput, view.keyboardArrows.color);

            // With AimCamera held, move passes through and look (2,-1) scaled by 0.5 gives
            // (1,-0.5). All three icons take the has-input colour.
            Mouse.current.Press("AimCamera");
            EngineLoop.Step();
            Assert.True(camera.IsAimCameraHold());
            Assert.Equal(new Vector2(1f, 0f), camera.GetMoveVector());
            Assert.Equal(new Vector2(1f, -0.5f), camera.GetLookVector(0.5f));
            Assert.Equal(view.colorHasInput, view.keyboardArrows.color);
            Assert.Equal(view.colorHasInput, view.mouseMove.color);
            Assert.Equal(view.colorHasInput, view.mouseRight.color);
        }
    
        [Fact]
        public void BlockingTwiceThenUnblockingOnceEnablesTheMapAgainAndTheExternalJumpAnswersWhileBlocked()
        {
            var input = Player();
            try
            {
                // The external func answers IsJumpDown even while input is blocked.
                input.ExternalJumpDownFunc = () => true;
                YuInInput.BlockAll();
                // Two BlockAll calls are not counted, so one UnblockAll enables the player map
                // again.
                YuInInput.BlockAll();
                Assert.False(input.IsPlayerInputEnabled);
                Assert.True(input.IsJumpDown);

                YuInInput.UnblockAll();
                Assert.True(input.IsPlayerInputEnabled);
            }
            finally
            {
                // Clears the func and unblocks again so later tests start unblocked.
                input.ExternalJumpDownFunc = null;
                YuInInput.UnblockAll();
            }
        }

        /// <summary>
        /// Puts a joystick of the given type on a scene root with a background and a nested handle,
        /// then activates the root.
        /// </summary>
        private static T Joystick<T>() where T : YuInBaseJoystick
        {
            var root = Engine.SceneRoot();
            var joystick = root.AddComponent<T>();
            joystick.background = Engine.Child(root, "Background").AddComponent<RectTransform>();
            joystick.handle = Engine.Child(joystick.background.gameObject, "Handle").AddComponent<RectTransform>();
            root.SetActive(true);
            return joystick;
        }

        [Fact]
        public void AJoystickGivesZeroInItsDeadZoneLengthOnePastItsRadiusAndTheHorizontalOneDropsY()
        {
            // Fresh is called directly because this test does not use the player input.
            Engine.Fresh();
            var joystick = Joystick<YuInFixedJoystick>();
            // A small drag of (3,3) falls in the dead zone and gives zero. (300,400) has length
            // 500, so the direction is the unit vector (0.6,0.8).
            joystick.OnDrag(Pointer(new Vector2(3f, 3f)));
            Assert.Equal(Vector2.zero, joystick.Direction);
            joystick.OnDrag(Pointer(new Vector2(300f, 400f)));
            Assert.Equal(new Vector2(0.6f, 0.8f), joystick.Direction);

            // Dynamic joystick: after one step, a 300-unit drag along x gives (1,0) and moves the
            // background to (200,0), following the pointer.
            var dynamic = Joystick<YuInDynamicJoystick>();
            EngineLoop.Step();
            dynamic.OnDrag(Pointer(new Vector2(300f, 0f)));
            Assert.Equal(new Vector2(1f, 0f), dynamic.Direction);
            Assert.Equal(new Vector2(200f, 0f), dynamic.background.anchoredPosition);

            // The horizontal joystick keeps only x, so (-50,70) gives (-0.5,0).
            var horizontal = Joystick<YuInHorizontalJoystick>();
            horizontal.OnDrag(Pointer(new Vector2(-50f, 70f)));
            Assert.Equal(new Vector2(-0.5f, 0f), horizontal.Direction);
        }
}
}

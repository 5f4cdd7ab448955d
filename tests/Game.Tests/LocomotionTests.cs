/*
 * Drives the animator-based locomotion character on the kinematic motor through rolling, mantling,
 * ledge hanging, shimmying, climbing up and letting go, plus the service installer's input,
 * camera, pause and panels. Character builds an inactive player with the motor, the motor
 * character, an Animator running a controller made in code, and the animator character with fresh
 * climb and mantle configs, then activates it. The base-layer states carry fixed lengths and
 * root-motion velocities, and the distances and timings the assertions expect follow from them.
 * Play forwards a duration and motor inputs to the kinematic character helper. InState and
 * StateTime read layer 0 and count a state being transitioned into as the current one.
 */
using System.Linq;
using Solbetor.Common;
using Solbetor.Kinematic.Motor;
using Solbetor.Locomotion.System;
using Unity.Cinemachine;
using UnityEngine.InputSystem;
using Solbetor.Locomotion.System.V1;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LocomotionTests
    {
        /// <summary>
        /// Eleven layers are added in this order, so Base is layer 0, the layer every state below
        /// is added to.
        /// </summary>
        private static readonly string[] Layers =
        {
            "Base", "LeftArm", "RightArm", "OnlyArms", "UpperBodyLeftArm", "UpperBodyRightArm", "UpperBodyOnlyArms",
            "UpperBodyNoRoot", "UpperBodyWithRoot", "LowerBody", "FullBody"
        };

        /// <summary>The character's controller: the layers 028 checks, and the base-layer states its parts play.</summary>
        private static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController();
            foreach (var layer in Layers) controller.AddLayer(layer);
            // States without loop run for their given length and move the body by their
            // root-motion velocity. A 0.5 s free shimmy at 1 along x shifts about 0.5, which the
            // shimmy test checks as 0.4 to 0.6.
            controller.AddState(0, "Locomotion", loop: true)
                .AddState(0, "Falling", loop: true)
                .AddState(0, "RollAction", length: 1f, rootMotionVelocity: new Vector3(0f, 0f, 3f))
                .AddState(0, "MantleStepUp", length: 1f, rootMotionVelocity: new Vector3(0f, 0f, 1f))
                .AddState(0, "MantleLow", length: 1f, rootMotionVelocity: new Vector3(0f, 0f, 2f))
                .AddState(0, "MantleHigh", length: 1f, rootMotionVelocity: new Vector3(0f, 0f, 1f))
                .AddState(0, "LedgeFreeIdle", loop: true)
                .AddState(0, "LedgeBracedIdle", loop: true)
                .AddState(0, "LedgeFreeShimmyRight", length: 0.5f, rootMotionVelocity: new Vector3(1f, 0f, 0f))
                .AddState(0, "LedgeFreeShimmyLeft", length: 0.5f, rootMotionVelocity: new Vector3(-1f, 0f, 0f))
                .AddState(0, "LedgeFreeExitAsClimbUp", length: 0.5f);
            return controller;
        }

        /// <summary>The animator character on a motor character, as the scene holds it, standing on a floor.</summary>
        internal static YuLsAnimatorCharacter Character(Vector3 position, YuKimRotationMode rotationMode = YuKimRotationMode.LookingDirection)
        {
            // Built inactive so the controller and configs are set before the components start up;
            // the motor goes on before the character helper adds the rest.
            var go = Engine.Inactive(new GameObject("Player"));
            go.transform.position = position;
            go.AddComponent<Solbetor.Kinematic.Engine.YuKiMotor>();
            KinematicCharacterTests.AddCharacter(go, rotationMode);
            go.AddComponent<Animator>().runtimeAnimatorController = Controller();
            var character = go.AddComponent<YuLsAnimatorCharacter>();
            character.climb.climbConfig = ScriptableObject.CreateInstance<YuLsClimbConfig>();
            character.mantle.mantleConfig = ScriptableObject.CreateInstance<YuLsMantleConfig>();
            go.SetActive(true);
            return character;
        }

        /// <summary>
        /// Also true while layer 0 is blending into the state, so a check one frame after an input
        /// passes before the blend finishes.
        /// </summary>
        private static bool InState(YuLsAnimatorCharacter character, string state) =>
            character.Animator.GetCurrentAnimatorStateInfo(0).IsName(state) ||
            character.Animator.IsInTransition(0) && character.Animator.GetNextAnimatorStateInfo(0).IsName(state);

        /// <summary>
        /// Normalized time of the state being entered during a transition, otherwise of the current
        /// one; on the 1 s RollAction clip, 0.28 means 0.28 s in.
        /// </summary>
        private static float StateTime(YuLsAnimatorCharacter character) =>
            character.Animator.IsInTransition(0)
                ? character.Animator.GetNextAnimatorStateInfo(0).normalizedTime
                : character.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

        private static void Play(YuLsAnimatorCharacter character, float seconds, YuKimMotorInputs input) =>
            KinematicCharacterTests.Play(character.MotorCharacter, seconds, input);

        /// <summary>
        /// Moves and faces along +z, optionally with roll or jump set for that call only.
        /// </summary>
        private static YuKimMotorInputs Forward(bool roll = false, bool jump = false) =>
            new YuKimMotorInputs { MoveDirection = Vector3.forward, RotateDirection = Vector3.forward, IsRoll = roll, IsJump = jump };

        [Fact]
        public void RollPlaysItsClipBlocksInputUntilAThirdAndFadesToLocomotion()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var character = Character(new Vector3(0f, 0.01f, 0f));
            // Gives 0.3 s before the first input, since the character starts 0.01 above the floor.
            EngineLoop.RunFor(0.3f);

            // Roll is set for one frame only. A frame later the clip is playing and motor input is
            // refused.
            Play(character, EngineLoop.FrameTime, Forward(roll: true));
            Play(character, EngineLoop.FrameTime, Forward());
            Assert.True(InState(character, "RollAction"));
            Assert.False(character.MotorCharacter.MotorModule.input.IsInputAllowedAsValue);

            // Steps frame by frame until the roll is 0.28 through, capped at 100 frames. The block
            // still holds there and has lifted 0.05 s later, so it ends near a third of the clip.
            for (var i = 0; i < 100 && StateTime(character) < 0.28f; i++) Play(character, EngineLoop.FrameTime, Forward());
            Assert.True(character.AnimSequencer.InputBlocked);
            Play(character, 0.05f, Forward());
            Assert.False(character.AnimSequencer.InputBlocked);
            Assert.True(character.MotorCharacter.Motor.TransientPosition.z > 0.3f);

            // Runs until the roll starts its transition. It is expected to leave between 0.8 and
            // 0.85 of the clip toward Locomotion, and two frames later the sequencer is idle.
            for (var i = 0; i < 100 && InState(character, "RollAction") && !character.Animator.IsInTransition(0); i++) Play(character, EngineLoop.FrameTime, Forward());
            Assert.InRange(character.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.8f, 0.85f);
            Assert.True(character.Animator.GetNextAnimatorStateInfo(0).IsName("Locomotion"));
            Play(character, EngineLoop.FrameTime * 2, Forward());
            Assert.True(character.AnimSequencer.IsNotPlaying());
        }

        /// <summary>
        /// Reads the motor's private capsule-collision flag, which the mantle test expects off
        /// during a mantle.
        /// </summary>
        private static bool CapsuleCollision(YuLsAnimatorCharacter character) =>
            (bool)Engine.Get(character.MotorCharacter.Motor, "_capsuleCollisionEnabled");

        [Fact]
        public void JumpForwardAtALedgeMantlesOntoItAndOnOpenGroundJumps()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The box spans y 0 to 1 and z 0.7 to 2.7, so its top is 1 m up and its front 0.7 m
            // ahead of the character.
            KinematicMotorTests.Box("Ledge", new Vector3(0f, 0.5f, 1.7f), new Vector3(4f, 1f, 2f), Quaternion.identity);
            var character = Character(new Vector3(0f, 0.01f, 0f));
            EngineLoop.RunFor(0.3f);

            // One jump frame and then 0.3 s forward picks MantleLow for this 1 m ledge, with
            // capsule collision off while the body passes the edge.
            Play(character, EngineLoop.FrameTime, Forward(jump: true));
            Play(character, 0.3f, Forward());
            Assert.True(InState(character, "MantleLow"));
            Assert.False(CapsuleCollision(character));
            // After 1.5 s without input the mantle is over: collision is back on and the body is
            // grounded on the top at y = 1, past z = 1.
            Play(character, 1.5f, default);
            Assert.True(CapsuleCollision(character));
            Assert.True(character.MotorCharacter.MotorModule.ground.IsGrounded);
            Assert.Equal(1f, character.MotorCharacter.Motor.TransientPosition.y, 1);
            Assert.True(character.MotorCharacter.Motor.TransientPosition.z > 1f);

            // A jump to the right from the ledge top starts no sequence, so a plain jump lifts the
            // body above 1.5.
            Play(character, 0.5f, new YuKimMotorInputs { MoveDirection = Vector3.right, RotateDirection = Vector3.right });
            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { MoveDirection = Vector3.right, RotateDirection = Vector3.right, IsJump = true });
            Play(character, 0.2f, default);
            Assert.True(character.AnimSequencer.IsNotPlaying());
            Assert.True(character.MotorCharacter.Motor.TransientPosition.y > 1.5f);
        }

        /// <summary>A ledge 4 m up: a slab whose front face is at z = 1, over a floor.</summary>
        private static void Ledge()
        {
            KinematicMotorTests.Floor();
            // The slab spans x -3 to 3 and y 3.4 to 4, so the hang height is measured from a top
            // at 4 and the ends at x = ±3 bound a shimmy.
            KinematicMotorTests.Box("Ledge", new Vector3(0f, 3.7f, 2f), new Vector3(6f, 0.6f, 2f), Quaternion.identity);
        }

        private static YuKimMotorInputs Move(Vector3 move) => new YuKimMotorInputs { MoveDirection = move, RotateDirection = Vector3.forward };

        /// <summary>Falls forward at the ledge until it grabs it (at most a second).</summary>
        private static void FallToGrab(YuLsAnimatorCharacter character)
        {
            // Stops as soon as the stance reports climbing, so only the frames the grab needs are
            // run.
            for (var i = 0; i < 60 && !character.MotorCharacter.MotorModule.locomotion.StanceMode.IsClimbing(); i++)
                Play(character, EngineLoop.FrameTime, Move(Vector3.forward));
        }

        private static Vector3 Position(YuLsAnimatorCharacter character) => character.MotorCharacter.Motor.TransientPosition;

        [Fact]
        public void FallingForwardAtALedgeHangsShimmiesRightAndClimbsOntoIt()
        {
            Engine.Fresh();
            Ledge();
            // The character starts at y 2.8 and z 0.45, short of the front face, and falls forward
            // into the grab.
            var character = Character(new Vector3(0f, 2.8f, 0.45f));
            FallToGrab(character);
            Play(character, EngineLoop.FrameTime * 2, default);
            Assert.Equal(YuLsStanceMode.Climbing, character.MotorCharacter.MotorModule.locomotion.StanceMode);
            Assert.Equal(Vector3.zero, character.MotorCharacter.Motor.BaseVelocity);
            Assert.True(InState(character, "LedgeFreeIdle"));
            // Hanging holds the motor at y 2.1, 1.9 below the top, with no base velocity.
            Assert.Equal(2.1f, Position(character).y, 2);

            // Waits 0.6 s before shimmying; one frame of right input then starts
            // LedgeFreeShimmyRight.
            Play(character, 0.6f, default);
            Play(character, EngineLoop.FrameTime, Move(Vector3.right));
            Assert.True(InState(character, "LedgeFreeShimmyRight"));
            Play(character, 0.8f, default);
            Assert.True(InState(character, "LedgeFreeIdle"));
            // 0.8 s later it is idle again, about 0.5 to the right at the same height.
            Assert.InRange(Position(character).x, 0.4f, 0.6f);
            Assert.Equal(2.1f, Position(character).y, 2);

            // One frame of forward input starts the climb-up, and 1 s later the character stands
            // on top at y 4, beyond the front face.
            Play(character, EngineLoop.FrameTime, Move(Vector3.forward));
            Assert.True(InState(character, "LedgeFreeExitAsClimbUp"));
            Play(character, 1f, default);
            Assert.Equal(YuKimStanceMode.Standing, character.MotorCharacter.MotorModule.locomotion.StanceMode);
            Assert.True(character.MotorCharacter.MotorModule.ground.IsGrounded);
            Assert.Equal(4f, Position(character).y, 1);
            Assert.True(Position(character).z > 1f);
        }

        /// <summary>The debug panels' nine panels under a canvas.</summary>
        private static TaltaLorDynamicPanels Panels(GameObject scene, Canvas canvas)
        {
            // Each of the nine names is both a child object and a field of the panels component,
            // set by reflection, and each panel draws on the given canvas.
            var panels = Engine.Child(scene, "Panels").AddComponent<TaltaLorDynamicPanels>();
            foreach (var name in new[] { "leftTop", "centerTop", "rightTop", "leftMiddle", "centerMiddle", "rightMiddle", "leftBottom", "centerBottom", "rightBottom" })
            {
                var panel = Engine.Child(panels.gameObject, name).AddComponent<TaltaLorDynamicPanelUi>();
                panel.canvas = canvas;
                Engine.Set(panels, name, panel);
            }

            return panels;
        }

        [Fact]
        public void ThePlayerStartsFromTheInstallerWalksAlongTheCameraPausesAndThePanelsShowTheStance()
        {
            Engine.Boot();
            Engine.Fresh();
            Assert.Equal("Climbing", YuLsStanceMode.Climbing.ToStanceName());
            KinematicMotorTests.Floor();
            // Uses VelocityDirection rotation and the Player tag, which the installer receives
            // below as _playerTag.
            var character = Character(new Vector3(0f, 0.01f, 0f), YuKimRotationMode.VelocityDirection);
            character.gameObject.tag = "Player";
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var scene = Engine.SceneRoot();
            // The installer gets its camera, input, dynamic panels and player tag by reflection,
            // and the root is activated only after all are set.
            var installer = scene.AddComponent<YuLsServiceInstaller>();
            var camera = Engine.Child(scene, "Camera").AddComponent<YuKimCamera>();
            Engine.Set(camera, "_cinemachineCamera", Engine.Child(camera.gameObject, "Cinemachine").AddComponent<CinemachineCamera>());
            var dynamicPanels = Engine.Child(scene, "DynamicPanels").AddComponent<YuLsDynamicPanels>();
            Engine.Set(dynamicPanels, "_dynamicPanels", Panels(scene, canvas));
            Engine.Set(installer, "_camera", camera);
            Engine.Set(installer, "_input", Engine.Child(scene, "Input").AddComponent<YuLsInput>());
            Engine.Set(installer, "_dynamicPanels", dynamicPanels);
            Engine.Set(installer, "_playerTag", "Player");
            Engine.Child(scene, "Player").AddComponent<YuLsPlayer>();
            scene.SetActive(true);
            EngineLoop.RunFor(0.3f);
            // Once running, the panels show the current stance as text.
            Assert.Contains(canvas.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), text => text.text == "Standing");

            // Movement follows the camera's planar direction: turned to +x, holding W for 0.5 s
            // moves the body more than 1 along x with z within 0.15.
            camera.PlanarDirection = Vector3.right;
            Keyboard.current.Press("W");
            EngineLoop.RunFor(0.5f);
            Keyboard.current.Release("W");
            var position = character.MotorCharacter.Motor.TransientPosition;
            Assert.True(position.x > 1f && Mathf.Abs(position.z) < 0.15f);

            // P toggles pause through Time.timeScale. The first press sets 0, and only after a
            // release does a second press restore 1.
            Keyboard.current.Press("P");
            EngineLoop.Step();
            Assert.Equal(0f, Time.timeScale);
            Keyboard.current.Release("P");
            EngineLoop.Step();
            Keyboard.current.Press("P");
            EngineLoop.Step();
            Keyboard.current.Release("P");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AShimmyTowardTheLedgeEndOrAShortGapInTheLedgeStopsAtTheLastSupportedSample()
        {
            // Each case gives whether the ledge has a gap, the start x and the allowed stop range.
            // Without a gap, a start at 2.75 would pass x = 3 after a full 0.5 shimmy but must
            // stop between 2.9 and 3. With a gap, a start at 0 must stop between 0.05 and 0.15,
            // before the first box ends at 0.17.
            foreach (var (gap, startX, stopMin, stopMax) in new[] { (false, 2.75f, 2.9f, 3f), (true, 0f, 0.05f, 0.15f) })
            {
                Engine.Fresh();
                if (gap)
                {
                    // Two ledge boxes with a 0.06 m gap between x 0.17 and 0.23.
                    KinematicMotorTests.Floor();
                    // The first box spans x -3 to 0.17 and the second 0.23 to 3, both at the plain
                    // ledge's height and depth.
                    KinematicMotorTests.Box("Ledge", new Vector3(-1.415f, 3.7f, 2f), new Vector3(3.17f, 0.6f, 2f), Quaternion.identity);
                    KinematicMotorTests.Box("Ledge", new Vector3(1.615f, 3.7f, 2f), new Vector3(2.77f, 0.6f, 2f), Quaternion.identity);
                }
                else
                {
                    Ledge();
                }
                var character = Character(new Vector3(startX, 2.8f, 0.45f));
                FallToGrab(character);
                Play(character, 0.6f, default);

                Play(character, EngineLoop.FrameTime, Move(Vector3.right));
                Assert.True(InState(character, "LedgeFreeShimmyRight"));
                Play(character, 0.8f, default);
                Assert.InRange(Position(character).x, stopMin, stopMax);
            }
        }

        [Fact]
        public void ClimbingStartsNoSwimAndALetGoLedgeIsGrabbedAgain()
        {
            Engine.Fresh();
            Ledge();
            var character = Character(new Vector3(0f, 2.8f, 0.45f));
            // Sets the swim module's private breath to 0.3. Grabbing has to leave WaterBreath at
            // that value, which shows no swim began.
            Engine.Set(character.MotorCharacter.MotorModule.swim, "_breath", 0.3f);
            FallToGrab(character);
            Assert.Equal(YuLsStanceMode.Climbing, character.MotorCharacter.MotorModule.locomotion.StanceMode);
            Assert.Equal(0.3f, character.MotorCharacter.MotorModule.swim.WaterBreath);
            Play(character, 0.6f, default);

            // Back input while hanging lets go. The stance returns to Standing at once, and 1.5 s
            // later the character is grounded on the floor.
            Play(character, EngineLoop.FrameTime, Move(Vector3.back));
            Assert.Equal(YuKimStanceMode.Standing, character.MotorCharacter.MotorModule.locomotion.StanceMode);
            Play(character, 1.5f, default);
            Assert.True(character.MotorCharacter.MotorModule.ground.IsGrounded);
            Assert.Equal(0f, Position(character).y, 1);

            // Moves the same character back to its start so that the ledge it let go of can be
            // grabbed again at the same 2.1 height.
            character.MotorCharacter.Motor.SetTransformPosition(new Vector3(0f, 2.8f, 0.45f));
            FallToGrab(character);
            Assert.Equal(YuLsStanceMode.Climbing, character.MotorCharacter.MotorModule.locomotion.StanceMode);
            Assert.Equal(2.1f, Position(character).y, 2);
        }

        [Fact]
        public void DisablingTheAnimatorCharacterRemovesItsSequencerConditions()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var character = Character(new Vector3(0f, 0.01f, 0f));
            EngineLoop.RunFor(0.3f);
            // A roll adds conditions that refuse both input and motor; disabling the component
            // must lift both at once, without a loop step.
            Play(character, EngineLoop.FrameTime, Forward(roll: true));
            var module = character.MotorCharacter.MotorModule;
            Assert.False(module.input.IsInputAllowedAsValue);
            Assert.False(module.IsMotorAllowedAsValue);

            character.enabled = false;
            Assert.True(module.input.IsInputAllowedAsValue);
            Assert.True(module.IsMotorAllowedAsValue);
        }

        [Fact]
        public void InteractFiresOncePerHalfSecondHeld()
        {
            Engine.Boot();
            Engine.Fresh();
            // The input sits under the scene root, so activating its parent starts it.
            var input = Engine.Child(Engine.SceneRoot(), "Input").AddComponent<YuLsInput>();
            input.transform.parent.gameObject.SetActive(true);
            Keyboard.current.Press("E");
            var fired = 0;
            // Steps 1.6 s of frames with E held and passes each frame's delta time in; IsInteract
            // must report true three times in all.
            for (var i = 0; i < Mathf.RoundToInt(1.6f / EngineLoop.FrameTime); i++)
            {
                EngineLoop.Step();
                if (input.IsInteract(Time.deltaTime)) fired++;
            }

            Keyboard.current.Release("E");
            Assert.Equal(3, fired);
        }
    }
}

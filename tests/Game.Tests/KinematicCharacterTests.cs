/*
 * Runs motor-driven characters through physics scenes built from floors and boxes. It checks
 * speed, jumping, crouching, swimming, no-clip, ignored colliders and body colours. Config builds
 * gaits for three rotation modes and a crouch capsule of height 1. AddCharacter wires that config
 * and the jump, swim and camera settings into a character by setting private fields by name. Play
 * feeds the same input every frame and steps the loop, so each test is a series of timed inputs
 * followed by checks on position, stance or capsule height. The physics tests start with
 * Engine.Fresh and let the character settle for 0.3 s before any input.
 */
using System.Linq;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;
using Solbetor.Kinematic.Motor.AnimMan.BodyColor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class KinematicCharacterTests
    {
        /// <summary>
        /// Layer index for water triggers; the swim module gets it as the mask 1 &lt;&lt; 4 = 16.
        /// </summary>
        private const int WaterLayer = 4;

        /// <summary>
        /// Gait asset with its walk, run and sprint speeds written into private fields.
        /// </summary>
        private static YuKimGaitConfig Gait(float walk, float run, float sprint)
        {
            var gait = ScriptableObject.CreateInstance<YuKimGaitConfig>();
            Engine.Set(gait, "_walkSpeed", walk);
            Engine.Set(gait, "_runSpeed", run);
            Engine.Set(gait, "_sprintSpeed", sprint);
            return gait;
        }

        /// <summary>Stance gaits: standing as given, crouching and swimming slower, noclip fast.</summary>
        private static YuKimStanceModeConfig Stances(YuKimGaitConfig standing)
        {
            var stances = ScriptableObject.CreateInstance<YuKimStanceModeConfig>();
            Engine.Set(stances, "_standing", standing);
            Engine.Set(stances, "_crouching", Gait(1f, 1.5f, 2f));
            Engine.Set(stances, "_swimming", Gait(1f, 2f, 3f));
            Engine.Set(stances, "_noClip", Gait(5f, 10f, 15f));
            return stances;
        }

        /// <summary>
        /// One stance set per rotation mode. Standing gaits are 2/4/7 for velocity direction, 2/3/6
        /// for looking direction and 1.5 at every gait when aiming. The crouching capsule height is
        /// 1.
        /// </summary>
        private static YuKimLocomotionConfig Config()
        {
            var config = ScriptableObject.CreateInstance<YuKimLocomotionConfig>();
            Engine.Set(config, "velocityDirection", Stances(Gait(2f, 4f, 7f)));
            Engine.Set(config, "lookingDirection", Stances(Gait(2f, 3f, 6f)));
            Engine.Set(config, "aiming", Stances(Gait(1.5f, 1.5f, 1.5f)));
            var crouching = new YuKimCapsuleStance();
            Engine.Set(crouching, "_capsuleHeight", 1f);
            Engine.Set(config, "_crouchingCapsule", crouching);
            return config;
        }

        /// <summary>A motor character as the scene holds it: capsule, body, motor, character and its camera target.</summary>
        private static YuKimCharacter Character(Vector3 position, YuKimRotationMode rotationMode = YuKimRotationMode.VelocityDirection)
        {
            // The object stays inactive until every component is configured, then SetActive(true)
            // runs.
            var go = Engine.Inactive(new GameObject("Character"));
            go.transform.position = position;
            go.AddComponent<YuKiMotor>();
            var character = AddCharacter(go, rotationMode);
            go.SetActive(true);
            return character;
        }

        /// <summary>
        /// Internal so other tests can turn an existing object into a configured character.
        /// </summary>
        internal static YuKimCharacter AddCharacter(GameObject go, YuKimRotationMode rotationMode = YuKimRotationMode.VelocityDirection)
        {
            var character = go.AddComponent<YuKimCharacter>();
            var module = character.MotorModule;
            Engine.Set(module.locomotion, "_config", Config());
            Engine.Set(module.locomotion, "_cameraTracking", Engine.Child(go, "CameraTracking").transform);
            Engine.Set(module.ground.rotation, "_baseRotationMode", (YuKimBaseRotationMode)rotationMode);
            Engine.Set(module.ground.jump, "_allowDoubleJump", true);
            Engine.Set(module.swim, "_waterLayer", (LayerMask)(1 << WaterLayer));
            // The water reference point sits 1.2 units above the start position, and the longest
            // time under water is 0.5 s.
            Engine.Set(module.swim, "_waterReferencePoint", Engine.Child(go, "WaterReference", go.transform.position + Vector3.up * 1.2f).transform);
            Engine.Set(module.swim, "_maxUnderWaterTime", 0.5f);
            return character;
        }

        /// <summary>Sends the input the way YuKimBasePlayer does, once per frame, then runs the frame.</summary>
        internal static void Play(YuKimCharacter character, float seconds, YuKimMotorInputs input)
        {
            // The frame count is seconds over frame time rounded up. Passing FrameTime gives
            // exactly one frame, and any leftover fraction still runs a whole frame.
            for (var i = 0; i < Mathf.CeilToInt(seconds / EngineLoop.FrameTime); i++)
            {
                // SetMotorInput takes the inputs by ref, so each frame gets a fresh copy and
                // nothing it changes carries into the next frame.
                var frame = input;
                character.SetMotorInput(ref frame, Time.deltaTime);
                EngineLoop.Step();
            }
        }

        private static YuKimMotorInputs Move(Vector3 move, Vector3 facing) =>
            new YuKimMotorInputs { MoveDirection = move, RotateDirection = facing };

        /// <summary>
        /// Speed across the ground: the base velocity with its vertical part removed.
        /// </summary>
        private static float PlanarSpeed(YuKimCharacter character) =>
            Vector3.ProjectOnPlane(character.Motor.BaseVelocity, Vector3.up).magnitude;

        [Fact]
        public void MotorCharacterSpeedsFollowRotationModeStanceAndGait()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // Looking-direction mode, so the standing gaits are 2/3/6.
            var character = Character(new Vector3(0f, 0.01f, 0f), YuKimRotationMode.LookingDirection);
            EngineLoop.RunFor(0.3f);
            // After settling, the capsule is at its standing height of 1.85.
            Assert.Equal(1.85f, character.Motor.Capsule.height);

            // Speeds are compared to one decimal place. A forward sprint gives 6, and a sideways
            // sprint gives 3, the run speed. Walking sideways gives 2, and aiming holds every gait
            // at 1.5. Facing stays within 5 degrees of forward.
            Play(character, 1f, new YuKimMotorInputs { MoveDirection = Vector3.forward, RotateDirection = Vector3.forward, IsSprinting = true });
            Assert.Equal(6f, PlanarSpeed(character), 1);
            Play(character, 1f, new YuKimMotorInputs { MoveDirection = Vector3.right, RotateDirection = Vector3.forward, IsSprinting = true });
            Assert.Equal(3f, PlanarSpeed(character), 1);
            Play(character, 1f, new YuKimMotorInputs { MoveDirection = Vector3.right, RotateDirection = Vector3.forward, IsWalking = true });
            Assert.Equal(2f, PlanarSpeed(character), 1);
            Play(character, 1f, new YuKimMotorInputs { MoveDirection = Vector3.forward, RotateDirection = Vector3.forward, IsSprinting = true, IsAiming = true });
            Assert.Equal(1.5f, PlanarSpeed(character), 1);
            Assert.True(Vector3.Angle(Vector3.forward, character.Motor.CharacterForward) < 5f);
        }

        [Fact]
        public void MotorCharacterJumpsAndDoubleJumps()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var character = Character(new Vector3(0f, 0.01f, 0f));
            EngineLoop.RunFor(0.3f);

            // A single-frame jump press, then 0.2 s without input to rise.
            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsJump = true });
            Play(character, 0.2f, default);
            var firstJumpHeight = character.Motor.TransientPosition.y;
            Assert.True(firstJumpHeight > 0.5f);
            // A second press in the air, allowed by the double-jump setting, lifts the character
            // more than 0.5 above the first sampled height.
            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsJump = true });
            Play(character, 0.2f, default);
            Assert.True(character.Motor.TransientPosition.y > firstJumpHeight + 0.5f);

            // Three seconds without input are enough to land again.
            Play(character, 3f, default);
            Assert.True(character.MotorModule.ground.IsGrounded);
        }

        [Fact]
        public void MotorCharacterStaysCrouchedUnderALowBoxAndStandsOnceClear()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The box spans y 1.5 to 2.5 and z 2 to 4, too low for the 1.85 capsule. The character
            // starts at z 1.5, just before it.
            KinematicMotorTests.Box("Low", new Vector3(0f, 2f, 3f), new Vector3(4f, 1f, 2f), Quaternion.identity);
            var character = Character(new Vector3(0f, 0.01f, 1.5f));
            // Records (new, previous) stance pairs from the stance event.
            var changes = new System.Collections.Generic.List<(int, int)>();
            character.MotorModule.events.OnStanceModeChanged.Subscribe((now, before) => changes.Add((now, before)));
            EngineLoop.RunFor(0.3f);

            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsCrouchKeyDown = true });
            Assert.Equal(YuKimStanceMode.Crouching, character.MotorModule.locomotion.StanceMode);
            // The character walks under the box and releases crouch there. With z between 2 and 4
            // it stays crouched with the 1-unit capsule.
            Play(character, 1f, Move(Vector3.forward, Vector3.forward));
            Play(character, 0.3f, new YuKimMotorInputs { IsCrouchKeyUp = true });
            Assert.InRange(character.Motor.TransientPosition.z, 2f, 4f);
            Assert.Equal(YuKimStanceMode.Crouching, character.MotorModule.locomotion.StanceMode);
            Assert.Equal(1f, character.Motor.Capsule.height);

            // Three more seconds forward carry it past z 4, so it stands. Exactly two stance
            // changes occurred, into crouch and back out.
            Play(character, 3f, Move(Vector3.forward, Vector3.forward));
            Assert.Equal(YuKimStanceMode.Standing, character.MotorModule.locomotion.StanceMode);
            Assert.Equal(1.85f, character.Motor.Capsule.height);
            Assert.Equal(new[] { (YuKimStanceMode.Crouching, YuKimStanceMode.Standing), (YuKimStanceMode.Standing, YuKimStanceMode.Crouching) },
                changes.ToArray());
        }

        [Fact]
        public void MotorCharacterThatLetsGoOfCrouchInTheAirStandsAfterLanding()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The ledge top is at y 3 and spans z -1 to 1. The character starts on it and walks
            // off the edge.
            KinematicMotorTests.Box("Ledge", new Vector3(0f, 1.5f, 0f), new Vector3(4f, 3f, 2f), Quaternion.identity);
            var character = Character(new Vector3(0f, 3.01f, 0f));
            EngineLoop.RunFor(0.3f);

            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsCrouchKeyDown = true });
            Assert.True(character.MotorModule.ground.crouch.IsCrouching);
            Play(character, 1.5f, Move(Vector3.forward, Vector3.forward));
            Assert.False(character.MotorModule.ground.IsGrounded);
            // Crouch is released mid-fall, and after landing the character stands instead of
            // staying crouched.
            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsCrouchKeyUp = true });
            Play(character, 1f, default);
            Assert.True(character.MotorModule.ground.IsGrounded);
            Assert.False(character.MotorModule.ground.crouch.IsCrouching);
            Assert.Equal(YuKimStanceMode.Standing, character.MotorModule.locomotion.StanceMode);
        }

        [Fact]
        public void MotorCharacterSwimsInWaterAndRunsOutOfBreathUnderIt()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // Trigger box on the water layer spanning x 7 to 13, y 0 to 3 and z -3 to 3.
            var water = KinematicMotorTests.Box("Water", new Vector3(10f, 1.5f, 0f), new Vector3(6f, 3f, 6f), Quaternion.identity);
            water.layer = WaterLayer;
            water.GetComponent<BoxCollider>().isTrigger = true;
            var character = Character(new Vector3(0f, 0.01f, 0f));
            var breathEmpty = 0;
            character.MotorModule.events.OnWaterBreathEmpty.Subscribe(() => breathEmpty++);
            EngineLoop.RunFor(0.3f);
            // Crouching first lets the test show that entering water clears crouch.
            Play(character, EngineLoop.FrameTime, new YuKimMotorInputs { IsCrouchKeyDown = true });
            Assert.True(character.MotorModule.ground.crouch.IsCrouching);

            // Teleports the character into the water, with the reference point 1.2 above its new
            // position and below the surface at y 3.
            character.Motor.SetTransformPosition(new Vector3(10f, 0.01f, 0f));
            Play(character, 0.2f, default);
            Assert.Equal(YuKimStanceMode.Swimming, character.MotorModule.locomotion.StanceMode);
            Assert.False(character.MotorModule.ground.crouch.IsCrouching);
            Assert.True(character.MotorModule.swim.IsUnderWater);
            Assert.Equal(0, breathEmpty);

            // Another 0.6 s exceeds the 0.5 s limit, so breath reaches 0 and the empty-breath
            // event has fired.
            Play(character, 0.6f, default);
            Assert.Equal(0f, character.MotorModule.swim.WaterBreath);
            Assert.True(breathEmpty > 0);
        }

        [Fact]
        public void MotorCharacterInNoClipPassesThroughAWall()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The wall spans z 2.5 to 3.5.
            KinematicMotorTests.Box("Wall", new Vector3(0f, 1f, 3f), new Vector3(10f, 4f, 1f), Quaternion.identity);
            var character = Character(new Vector3(0f, 0.01f, 0f));
            EngineLoop.RunFor(0.3f);

            // Normal walking stops before the wall's near face at 2.5.
            Play(character, 1f, Move(Vector3.forward, Vector3.forward));
            Assert.True(character.Motor.TransientPosition.z < 2.5f);

            // With no-clip held the stance switches, and the character ends beyond the far face at
            // 3.5.
            Play(character, 1.5f, new YuKimMotorInputs { MoveDirection = Vector3.forward, RotateDirection = Vector3.forward, IsNoClip = true });
            Assert.Equal(YuKimStanceMode.NoClip, character.MotorModule.locomotion.StanceMode);
            Assert.True(character.Motor.TransientPosition.z > 4f);
        }

        [Fact]
        public void BodyColourPresetsPaintCopiesAndCustomAppliesEnabledOverrides()
        {
            Engine.Fresh();
            // Fifteen shared grey materials; the test checks that painting never changes them.
            var originals = Enumerable.Range(0, 15).Select(_ => new Material((Shader)null) { color = Color.gray }).ToArray();
            // Builds an inactive renderer holding the originals and sets the preset. Each override
            // goes into the field named _body plus its body type. The object is then activated and
            // the resulting materials are returned.
            Material[] Paint(YuKimAnimManPreset preset, params BodyColorBase[] overrides)
            {
                var go = Engine.Inactive(new GameObject("AnimMan"));
                var renderer = go.AddComponent<SkinnedMeshRenderer>();
                renderer.sharedMaterials = originals;
                var body = go.AddComponent<YuKimAnimManSkinnedMeshRenderer>();
                Engine.Set(body, "_preset", preset);
                foreach (var part in overrides)
                    Engine.Set(body, "_body" + part.BodyType, part);
                go.SetActive(true);
                return renderer.sharedMaterials;
            }

            // Materials are indexed by body type. Painted slots get the preset colours, none is
            // one of the originals, and the originals all stay grey.
            var red = Paint(YuKimAnimManPreset.SimpleRed);
            var redColours = YuKimAnimManPresetCollections.PresetColors[YuKimAnimManPreset.SimpleRed];
            Assert.Equal(redColours[YuKimAnimManBodyType.Body], red[(int)YuKimAnimManBodyType.Body].color);
            Assert.Equal(redColours[YuKimAnimManBodyType.Eyes], red[(int)YuKimAnimManBodyType.Eyes].color);
            Assert.DoesNotContain(red, m => originals.Contains(m));
            Assert.All(originals, m => Assert.Equal(Color.gray, m.color));

            // Custom preset: the enabled body override wins. The head-neck override is left
            // without isEnabled = true, so that slot keeps the preset colour.
            var custom = Paint(YuKimAnimManPreset.Custom, new BodyColorBody { isEnabled = true, color = Color.blue },
                new BodyColorHeadNeck { color = Color.green });
            var customColours = YuKimAnimManPresetCollections.PresetColors[YuKimAnimManPreset.Custom];
            Assert.Equal(Color.blue, custom[(int)YuKimAnimManBodyType.Body].color);
            Assert.Equal(customColours[YuKimAnimManBodyType.HeadNeck], custom[(int)YuKimAnimManBodyType.HeadNeck].color);
        }

        [Fact]
        public void CollidersTheCharacterIgnoresDoNotBlockItAndOverlapsListOnlyTheOthersFirst()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The ignored wall spans z 1.75 to 2.25 and the blocking one z 4.75 to 5.25.
            var ignored = KinematicMotorTests.Box("Ignored", new Vector3(0f, 1f, 2f), new Vector3(10f, 4f, 0.5f), Quaternion.identity);
            var blocking = KinematicMotorTests.Box("Blocking", new Vector3(0f, 1f, 5f), new Vector3(10f, 4f, 0.5f), Quaternion.identity);
            var character = Character(new Vector3(0f, 0.01f, 0f));
            character.MotorModule.collision.ignoredColliders.Add(ignored.GetComponent<Collider>());
            EngineLoop.RunFor(0.3f);

            // Walking for 2 s passes through the ignored wall and stops before the blocking wall's
            // near face at 4.75.
            Play(character, 2f, Move(Vector3.forward, Vector3.forward));
            Assert.InRange(character.Motor.TransientPosition.z, 4f, 4.75f);

            var found = new Collider[4];
            var motor = character.Motor;
            // The query point at z 3.5 is 1.25 from both walls' near faces. A single result that
            // is the blocking wall shows the ignored collider is left out.
            Assert.Equal(1, motor.CharacterOverlap(new Vector3(0f, 1.5f, 3.5f), Quaternion.identity, found, motor.ColliderLayers,
                QueryTriggerInteraction.Ignore, 1.3f));
            Assert.Same(blocking.GetComponent<Collider>(), found[0]);
        }
    }
}

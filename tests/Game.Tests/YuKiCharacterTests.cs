/*
 * Xunit tests for a kinematic character controller, covering its movement, jumping, crouching,
 * gravity zones, pads, model switching, weapons, camera and input. Each test begins with
 * Engine.Fresh, builds its scene from the helpers here and from KinematicMotorTests, and then
 * advances time with EngineLoop.Step or RunFor. The character's parts are wired up while their
 * root is still inactive, with private fields filled by name through Engine.Set, and the root is
 * switched on last. Input reaches the character either through a YuKiPlayerBehaviour, one frame at
 * a time, or through the shared keyboard and mouse devices behind a PlayerInput. Static state that
 * outlives a test, such as the input devices and the event bus subscription, is put back in
 * finally blocks.
 */
using System.Linq;
using Solbetor.Common;
using Solbetor.Common.Module;
using Solbetor.Core;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The kinematic character (025): a YuKiCharacter with its modules on a YuKiMotor capsule.</summary>
    public class YuKiCharacterTests
    {
        /// <summary>
        /// Builds a model config whose prefab is an inactive object carrying only an Animator,
        /// enough for the model module to instantiate and animate. Tests then adjust its speeds or
        /// capsule size before the character is built.
        /// </summary>
        internal static YuKiModelConfigSo Model(string name)
        {
            // The prefab is made inactive so that it never runs its own components while it sits
            // in the scene as a template.
            var prefab = Engine.Inactive(new GameObject(name));
            prefab.AddComponent<Animator>();
            var model = ScriptableObject.CreateInstance<YuKiModelConfigSo>();
            model.modelPrefab = prefab.transform;
            return model;
        }

        /// <summary>The character as a scene holds it, under the inactive root, built before its first Awake.</summary>
        internal static YuKiCharacter Character(GameObject root, Vector3 position, params YuKiModelConfigSo[] models)
        {
            // The motor goes on before the character, so the character finds its motor already
            // present on the same object.
            var go = Engine.Child(root, "Character", position);
            go.AddComponent<YuKiMotor>();
            var character = go.AddComponent<YuKiCharacter>();
            // The config, features holder, view model and model list are assigned before the root
            // is activated, so each of them is already in place when the character's first Awake
            // runs.
            Engine.Set(character, "_configSo", ScriptableObject.CreateInstance<YuKiCharacterConfigSo>());
            Engine.Set(character, "_features", Engine.Child(go, "Features").transform);
            // ModelModule is read before Awake has run, and the test relies on it already being
            // available to receive its private fields.
            var modelModule = character.ModelModule;
            Engine.Set(modelModule, "_viewModel", Engine.Child(go, "View").AddComponent<YuKiViewModel>());
            // With no models passed, the character falls back to a single default "Model" config,
            // because it needs at least one model.
            Engine.Set(modelModule, "_modelConfigs", models.Length > 0 ? models : new[] { Model("Model") });
            return character;
        }

        /// <summary>
        /// This overload makes its own scene root, builds the character under it and activates the
        /// root at once. Tests that must add objects before activation call the root-taking
        /// overload instead.
        /// </summary>
        internal static YuKiCharacter Character(Vector3 position, params YuKiModelConfigSo[] models)
        {
            var root = Engine.SceneRoot();
            var character = Character(root, position, models);
            root.SetActive(true);
            return character;
        }

        /// <summary>Hands one frame's input to the character the way YuKiPlayerBehaviour does, then runs the frame.</summary>
        internal static void Play(YuKiCharacter character, YuKiCharacterInputs inputs, float seconds = 0f)
        {
            // A new player behaviour is built on every call and pointed at the character, so
            // nothing carries over from one Play to the next except the character itself.
            var player = new YuKiPlayerBehaviour();
            Engine.Set(player, "_character", character);
            // A zero look vector means "face where you move". A zero move still leaves it zero,
            // since Vector3.zero.normalized is zero.
            if (inputs.LookVector == Vector3.zero) inputs.LookVector = inputs.MoveVector.normalized;
            // The frame count is rounded up and never falls below 1. Seconds of 0 runs exactly one
            // frame, and any positive span runs at least enough frames to cover it.
            var frames = Mathf.Max(1, Mathf.CeilToInt(seconds / EngineLoop.FrameTime));
            for (var i = 0; i < frames; i++)
            {
                player.HandleCharacterInput(inputs);
                // Jump and crouch are one-frame presses and are cleared after the first frame.
                // Move, sprint and walk stay held for every frame.
                inputs.IsJumpDown = inputs.IsCrouchDown = inputs.IsCrouchUp = false;
                EngineLoop.Step();
            }
        }

        /// <summary>
        /// Holds a plain move direction for the given time. Passing 0 seconds advances a single
        /// frame, which loops use to step while checking a condition.
        /// </summary>
        internal static void Move(YuKiCharacter character, Vector3 move, float seconds) =>
            Play(character, new YuKiCharacterInputs { MoveVector = move }, seconds);

        /// <summary>
        /// This is the speed across the ground: the part of the velocity along the character's up
        /// axis is removed, so a fall does not inflate it.
        /// </summary>
        private static float PlanarSpeed(YuKiMotor motor) => Vector3.ProjectOnPlane(motor.BaseVelocity, motor.CharacterUp).magnitude;

        [Fact]
        public void ItRunsSprintsAndWalksAtTheModelsSpeedsFacesItsMovementAndFallsOffALedgeUnderTheConfigGravity()
        {
            Engine.Fresh();
            // The floor spans x and z from -5 to 5, with its top at y 0. The low floor's top sits
            // at -5.5 + 0.5 = -5, where the character should land after the ledge.
            KinematicMotorTests.Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f), Quaternion.identity);
            KinematicMotorTests.Box("Low floor", new Vector3(0f, -5.5f, 0f), new Vector3(40f, 1f, 40f), Quaternion.identity);
            var model = Model("Model");
            var character = Character(new Vector3(-3f, 0.01f, -3f), model);
            var motor = character.Motor;
            // Lets the character settle onto the floor before any input, so the grounded check and
            // the speed checks start from rest.
            EngineLoop.RunFor(0.3f);
            Assert.True(character.GravityModule.IsGrounded);

            Move(character, Vector3.right, 0.5f);
            // Half a second of held input is expected to reach the model's run speed exactly, to
            // two decimals, which means acceleration has finished within that time.
            Assert.Equal(model.speedRun, PlanarSpeed(motor), 2);
            Assert.True(Vector3.Angle(Vector3.right, motor.CharacterForward) < 5f);
            // Sprint and walk are held flags on the same input, so the speed for each comes from
            // the model config while the facing follows the move direction.
            Play(character, new YuKiCharacterInputs { MoveVector = Vector3.forward, IsSprintDown = true }, 0.5f);
            Assert.Equal(model.speedSprint, PlanarSpeed(motor), 2);
            Assert.True(Vector3.Angle(Vector3.forward, motor.CharacterForward) < 5f);
            Play(character, new YuKiCharacterInputs { MoveVector = Vector3.right, IsWalkDown = true }, 0.5f);
            Assert.Equal(model.speedWalk, PlanarSpeed(motor), 2);

            // Takes single frames forward until the character leaves the floor, capped at 300
            // frames. The floor edge is at z 5, which is why the check that follows expects z
            // above 4.5.
            for (var i = 0; i < 300 && character.GravityModule.IsGrounded; i++) Move(character, Vector3.forward, 0f);
            Assert.False(character.GravityModule.IsGrounded);
            Assert.True(motor.TransientPosition.z > 4.5f);
            // The vertical velocity is sampled once the character is airborne. The change over the
            // next 0.2 seconds should be the config gravity times 0.2, checked to one decimal.
            var before = motor.BaseVelocity.y;
            Move(character, Vector3.zero, 0.2f);
            Assert.Equal(character.Config.gravity.y * 0.2f, motor.BaseVelocity.y - before, 1);
            // One more second of falling is expected to land the character on the low floor with
            // its position at y -5.
            EngineLoop.RunFor(1f);
            Assert.True(character.GravityModule.IsGrounded);
            Assert.Equal(-5f, motor.TransientPosition.y, 1);
        }

        /// <summary>Runs frames with the given input each frame (a press only in the first) and returns the highest upward speed seen.</summary>
        private static float TopRise(YuKiCharacter character, YuKiCharacterInputs inputs, float seconds)
        {
            // Starts from float.MinValue so the first sampled speed always replaces it. Seconds of
            // 0 runs no frames and returns MinValue.
            var top = float.MinValue;
            for (var i = 0; i < Mathf.CeilToInt(seconds / EngineLoop.FrameTime); i++)
            {
                // Each Play call here runs a single frame. The press is then cleared, so only the
                // first frame carries the jump.
                Play(character, inputs);
                inputs.IsJumpDown = false;
                top = Mathf.Max(top, character.Motor.BaseVelocity.y);
            }

            return top;
        }

        [Fact]
        public void AJumpDoubleJumpsOnceInTheAirStillJumpsWhenPressedJustBeforeLandingAndJumpsAwayFromAWall()
        {
            Engine.Fresh();
            // The wall spans x 2.5 to 3.5, and the character starts at x 1.7 with open floor
            // beneath it, near enough to reach the wall with a short run.
            KinematicMotorTests.Floor();
            KinematicMotorTests.Box("Wall", new Vector3(3f, 5f, 0f), new Vector3(1f, 10f, 10f), Quaternion.identity);
            var character = Character(new Vector3(1.7f, 0.01f, 0f));
            var motor = character.Motor;
            var jump = character.Config.jumpUpSpeed;
            EngineLoop.RunFor(0.3f);

            // A ground jump is expected to set the upward speed to the config's jumpUpSpeed, to
            // one decimal.
            Assert.Equal(jump, TopRise(character, new YuKiCharacterInputs { IsJumpDown = true }, 0.05f), 1);
            // 0.2 seconds of falling under gravity must cost more than 3 of that upward speed, so
            // any later rise back to jumpUpSpeed comes from a new jump.
            Move(character, Vector3.zero, 0.2f);
            Assert.True(motor.BaseVelocity.y < jump - 3f);
            // The second press, made in the air, is the double jump and brings the upward speed
            // back to jumpUpSpeed.
            Assert.Equal(jump, TopRise(character, new YuKiCharacterInputs { IsJumpDown = true }, 0.05f), 1);
            Move(character, Vector3.zero, 0.1f);
            // A third press in the same airtime must not jump again: the best rise seen stays more
            // than 2 below jumpUpSpeed.
            Assert.True(TopRise(character, new YuKiCharacterInputs { IsJumpDown = true }, 0.1f) < jump - 2f);

            // Running right for 0.3 seconds while still airborne carries the character against the
            // wall.
            Move(character, Vector3.right, 0.3f);
            Assert.False(character.GravityModule.IsGrounded);
            Play(character, new YuKiCharacterInputs { MoveVector = Vector3.right, IsJumpDown = true }, 0.05f);
            // A jump while touching the wall is expected to push the character back along -x at
            // more than half the jump speed, away from the wall.
            Assert.True(motor.BaseVelocity.x < -jump / 2f);

            while (motor.BaseVelocity.y > 0f || motor.TransientPosition.y > 0.3f) Move(character, Vector3.zero, 0f);
            // The loop before this keeps falling until the character is moving down and below y
            // 0.3. That is just above the floor but not yet grounded, as this check confirms.
            Assert.False(character.GravityModule.IsGrounded);
            // A jump pressed here, before landing, is expected to be held and carried out on
            // touchdown.
            Play(character, new YuKiCharacterInputs { IsJumpDown = true });
            // TopRise runs with no press at all, so a rise back to jumpUpSpeed can only come from
            // the jump pressed just before landing.
            Assert.Equal(jump, TopRise(character, default, 0.1f), 1);
        }

        [Fact]
        public void ACrouchPressShrinksTheCapsuleAndSquashesTheViewItStaysDownUnderALowBoxAndStandsOnceClear()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            // The low box covers x 0.5 to 2.5 with its underside at y 2.1 - 0.5 = 1.6. The
            // character can pass under it while crouched but not while standing.
            KinematicMotorTests.Box("Low box", new Vector3(1.5f, 2.1f, 0f), new Vector3(2f, 1f, 4f), Quaternion.identity);
            var root = Engine.SceneRoot();
            var model = Model("Model");
            var character = Character(root, new Vector3(0f, 0.01f, 0f), model);
            // The crouch view is added while the root is still inactive, so it is in place before
            // the character's first Awake and can follow crouch changes from the start.
            var view = Engine.Child(character.gameObject, "Body").AddComponent<YuKiCrouchView>();
            root.SetActive(true);
            var stood = 0;
            // Counts the stand-up events, so the test can show that a release under the box raises
            // none.
            character.CrouchModule.OnUncrouch += () => stood++;
            EngineLoop.RunFor(0.3f);
            Assert.Equal(model.colliderCapsuleHeight, character.Motor.Capsule.height);

            Play(character, new YuKiCharacterInputs { IsCrouchDown = true });
            // The capsule takes the model's crouch height in the same frame as the press, and the
            // view is squashed to half height on y.
            Assert.Equal(model.colliderCapsuleCrouchHeight, character.Motor.Capsule.height);
            Assert.Equal(new Vector3(1f, 0.5f, 1f), view.transform.localScale);
            Move(character, Vector3.right, 1.5f);
            // 1.5 seconds of movement to the right is expected to leave the character under the
            // box, between x 1 and 2.
            Assert.InRange(character.Motor.TransientPosition.x, 1f, 2f);

            // Releasing crouch while under the box must not stand the character up. It stays
            // crouched at crouch height and no stand-up event fires.
            Play(character, new YuKiCharacterInputs { IsCrouchUp = true }, 0.2f);
            Assert.True(character.CrouchModule.IsCrouching);
            Assert.Equal(model.colliderCapsuleCrouchHeight, character.Motor.Capsule.height);
            Assert.Equal(0, stood);

            // Two more seconds to the right carry the character past x 2.5. There it stands on its
            // own, exactly once, with its full height and an unscaled view.
            Move(character, Vector3.right, 2f);
            Assert.Equal(1, stood);
            Assert.False(character.CrouchModule.IsCrouching);
            Assert.Equal(model.colliderCapsuleHeight, character.Motor.Capsule.height);
            Assert.Equal(Vector3.one, view.transform.localScale);
        }

        private static YuKiTeleporter Zone(GameObject root, string name, Vector3 position)
        {
            // A trigger box with a teleporter on it. The default box collider size is enough for a
            // capsule walking into it to be detected.
            var go = Engine.Child(root, name, position);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<YuKiTeleporter>();
        }

        /// <summary>A gravity manager as the scene holds it: a turning body with a mover, a zone on the playground and one on the body, each sending to the other.</summary>
        private static (YuKiTeleporter Playground, YuKiTeleporter Away) Gravitated<T>(GameObject root, Collider body, Vector3 playgroundZone, Vector3 awayZone) where T : YuKiBaseManager
        {
            // The Rigidbody is added before the mover, so the mover's body already has one when it
            // is attached.
            body.gameObject.AddComponent<Rigidbody>();
            var manager = Engine.Child(root, typeof(T).Name).AddComponent<T>();
            var playground = Zone(root, "Playground zone", playgroundZone);
            var away = Zone(root, "Away zone", awayZone);
            // The two zones point at each other, so entering either one sends the character to the
            // other one's position.
            playground.teleportTo = away;
            away.teleportTo = playground;
            // The manager's mover, playground zone and body zone are filled in by field name. The
            // body's zone is stored under planetTeleportingZone for both manager types.
            Engine.Set(manager, "physicsMover", body.gameObject.AddComponent<YuKiMover>());
            Engine.Set(manager, "playgroundTeleportingZone", playground);
            Engine.Set(manager, "planetTeleportingZone", away);
            return (playground, away);
        }

        private static void Walk(YuKiCharacter character, System.Func<bool> until, System.Func<Vector3> target)
        {
            // Steers toward a target for at most 600 single frames, stopping as soon as the
            // condition holds. The assert after the loop fails the test if the cap is reached
            // first.
            for (var i = 0; i < 600 && !until(); i++)
            {
                var motor = character.Motor;
                // The target is read again on every frame, so a target carried by a turning body
                // is followed. The direction is flattened onto the plane at right angles to the
                // character's own up, which keeps the steering correct on a sphere or on a cube
                // face.
                Move(character, Vector3.ProjectOnPlane(target() - motor.TransientPosition, motor.CharacterUp).normalized, 0f);
            }

            Assert.True(until());
        }

        [Fact]
        public void ThePlaygroundZoneSendsTheCharacterToThePlanetWhereGravityPullsToTheCentreAndTheTurningPlanetCarriesItAndTheWayBackRestoresGravity()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var root = Engine.SceneRoot();
            var centre = new Vector3(0f, 100f, 0f);
            var planet = Engine.Child(root, "Planet", centre).AddComponent<SphereCollider>();
            planet.radius = 10f;
            // The planet's zone sits 10.5 above its centre, just outside the sphere's radius of
            // 10, so the character arrives over the top of the planet.
            var (playground, away) = Gravitated<YuKiPlanetManager>(root, planet, new Vector3(-4f, 1f, 0f), centre + new Vector3(0f, 10.5f, 0f));
            var cubeBody = Engine.Child(root, "Cube", new Vector3(0f, 0f, 100f)).AddComponent<BoxCollider>();
            cubeBody.size = new Vector3(20f, 20f, 20f);
            // The cube is 20 on each side and centred at z 100, so its top face is at y 10 and its
            // zone at y 10.5 sits just above it.
            var cube = Gravitated<YuKiCubeManager>(root, cubeBody, new Vector3(4f, 1f, 0f), new Vector3(0f, 10.5f, 100f));
            var character = Character(root, new Vector3(0f, 0.01f, 0f));
            root.SetActive(true);
            var motor = character.Motor;
            var sentBack = 0;
            // Only the planet-side zone is counted. Going out through the playground zone leaves
            // the count at 0, and the trip back raises it to 1.
            away.OnCharacterTeleport += _ => sentBack++;
            EngineLoop.RunFor(0.3f);

            // Walking into the playground zone lifts the character close to the planet at y 100.
            // Rising above y 50 is the sign that the teleport happened.
            Walk(character, () => motor.TransientPosition.y > 50f, () => playground.transform.position);
            Move(character, Vector3.zero, 1f);
            Assert.Equal(0, sentBack);
            // On the planet, gravity must point from the character to the centre, have a size of
            // 10, and set the character's up to point the opposite way.
            Assert.True(Vector3.Angle(centre - motor.TransientPosition, character.Gravity) < 1f);
            Assert.Equal(10f, character.Gravity.magnitude, 3);
            Assert.True(Vector3.Angle(motor.CharacterUp, -character.Gravity) < 3f);
            // The character should rest on the surface at the planet's radius of 10; the
            // comparison is to one decimal.
            Assert.Equal(10.01f, (motor.TransientPosition - centre).magnitude, 1);
            var from = motor.TransientPosition - centre;
            Move(character, Vector3.zero, 2f);
            // Over 2 seconds, the planet's rotation is expected to carry the character 20 degrees
            // around the centre, compared to the nearest degree, while it keeps standing upright
            // on the surface.
            Assert.Equal(20f, Vector3.Angle(from, motor.TransientPosition - centre), 0);
            Assert.True(Vector3.Angle(motor.CharacterUp, -character.Gravity) < 3f);

            // Walking back into the planet's zone sends the character down to the playground and
            // puts gravity back to straight down with a size of 30.
            Walk(character, () => motor.TransientPosition.y < 50f, () => away.transform.position);
            Assert.Equal(1, sentBack);
            Assert.Equal(new Vector3(0f, -30f, 0f), character.Gravity);
            Move(character, Vector3.zero, 1f);
            Assert.True(character.GravityModule.IsGrounded);
            Assert.True(Vector3.Angle(motor.CharacterUp, Vector3.up) < 1f);

            Walk(character, () => motor.TransientPosition.z > 50f, () => cube.Playground.transform.position);
            Move(character, Vector3.zero, 1f);
            // Turns the reversed gravity into the cube's local axes and divides by 10, which is
            // the gravity size the cube is expected to apply. If gravity points straight into one
            // face, that gives a unit axis such as (0,1,0).
            var face = cubeBody.transform.InverseTransformDirection(-character.Gravity) / 10f;
            // The largest component being 1 means gravity lines up with one cube axis instead of a
            // diagonal.
            Assert.Equal(1f, Mathf.Max(Mathf.Abs(face.x), Mathf.Max(Mathf.Abs(face.y), Mathf.Abs(face.z))), 3);
            // Projecting the character's local position onto that axis should give 10, half the
            // cube's size of 20, so the character rests on that face.
            Assert.Equal(10f, Vector3.Dot(cubeBody.transform.InverseTransformPoint(motor.TransientPosition), face), 1);
            Assert.True(Vector3.Angle(motor.CharacterUp, -character.Gravity) < 3f);
        }

        private static YuKiRbPrefabLauncher Launcher(GameObject root, Vector3 position, Vector3 forward)
        {
            var ball = Engine.Prefab("Ball");
            // A 0.3-radius ball used as the launcher's template. Its YuKiExternalForce is what a
            // body it strikes is expected to react to.
            ball.AddComponent<SphereCollider>().radius = 0.3f;
            ball.AddComponent<YuKiExternalForce>();
            var launcher = Engine.Child(root, "Launcher", position).AddComponent<YuKiRbPrefabLauncher>();
            // Points the launcher along the given forward direction, the way it fires its balls.
            launcher.transform.rotation = Quaternion.LookRotation(forward);
            launcher.prefabToLaunch = ball.GetComponent<Rigidbody>();
            return launcher;
        }

        [Fact]
        public void APadLaunchesTheMotorUnstableGroundLastsUntilExitAndLaunchedBodiesPushACharacterOrNotifyABareMotor()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var root = Engine.SceneRoot();
            // The pad sits just under the floor surface at x -10, and the character starts 1 above
            // it, so it drops onto the pad.
            Engine.Child(root, "Pad", new Vector3(-10f, -0.05f, 0f)).AddComponent<BoxCollider>().gameObject.AddComponent<YuKiJumpPad>();
            var slippery = Engine.Child(root, "Slippery", new Vector3(0f, 1f, 5f)).AddComponent<BoxCollider>();
            slippery.isTrigger = true;
            slippery.size = new Vector3(4f, 2f, 2f);
            slippery.gameObject.AddComponent<YuKiGroundNotStable>();
            var character = Character(root, new Vector3(-10f, 1f, 0f));
            root.SetActive(true);
            var motor = character.Motor;

            var top = 0f;
            // Tracks the highest position across 60 single frames. The pad launch must lift the
            // character above y 3 during that time.
            for (var i = 0; i < 60; i++)
            {
                Move(character, Vector3.zero, 0f);
                top = Mathf.Max(top, motor.TransientPosition.y);
            }

            Assert.True(top > 3f);
            Move(character, Vector3.zero, 2f);
            // Keeps the motor's normal slope limit so the test can check that leaving the zone
            // puts it back.
            var slope = motor.settings.maxStableSlopeAngle;
            // Moves the character to just in front of the slippery trigger, which spans z 4 to 6
            // and x -2 to 2.
            motor.SetTransformPosition(new Vector3(0f, 0.01f, 2f));
            Move(character, Vector3.forward, 1f);
            // Inside the zone the slope limit is 0, so the character is not stable even on the
            // flat floor.
            Assert.False(motor.GroundingStatus.IsStableOnGround);
            Assert.Equal(0f, motor.settings.maxStableSlopeAngle);
            Move(character, Vector3.forward, 1f);
            Move(character, Vector3.zero, 0.5f);
            // Once past z 6, the character is outside the zone again: it is stable and back at its
            // kept slope limit.
            Assert.True(motor.TransientPosition.z > 6f);
            Assert.True(motor.GroundingStatus.IsStableOnGround);
            Assert.Equal(slope, motor.settings.maxStableSlopeAngle);

            // A motor with no character on it, 3 ahead of the first launcher, which fires along +z
            // toward it. The count only tracks hits on this motor.
            var bare = Engine.Child(root, "Bare motor", new Vector3(10f, 0f, 10f)).AddComponent<YuKiMotor>();
            var hits = 0;
            bare.OnExternalHit += (_, force) => hits++;
            Launcher(root, new Vector3(10f, 1f, 7f), Vector3.forward);
            // The second launcher sits 3 behind and 1 above the character and fires forward at it.
            Launcher(root, motor.TransientPosition + new Vector3(0f, 1f, -3f), Vector3.forward);
            Move(character, Vector3.zero, 0.9f);
            // No ball has arrived yet after 0.9 seconds. By 1.4 seconds the bare motor has been
            // hit once, and the character has been pushed forward by more than 0.5.
            Assert.Equal(0, hits);
            var from = motor.TransientPosition;
            Move(character, Vector3.zero, 0.5f);
            Assert.Equal(1, hits);
            Assert.True(motor.TransientPosition.z - from.z > 0.5f);
            Move(character, Vector3.zero, 1f);
            // After another second the bare motor has been hit a second time. At that point the
            // test expects four active objects carrying YuKiExternalForce.
            Assert.Equal(2, hits);
            Assert.Equal(4, Object.FindObjectsByType<YuKiExternalForce>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length);
        }

        [Fact]
        public void ModelsAreBuiltInactiveTheFirstIsMadeCurrentAtStartWithItsCapsuleModelNextWrapsAndAnAnimatorTurnedOffStopsTheMotor()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var small = Model("Small");
            // Two models with different capsules, so switching between them shows on the motor.
            small.colliderCapsuleRadius = 0.3f;
            small.colliderCapsuleHeight = 1.6f;
            var big = Model("Big");
            big.colliderCapsuleRadius = 0.5f;
            big.colliderCapsuleHeight = 2f;
            var root = Engine.SceneRoot();
            var character = Character(root, new Vector3(0f, 0.01f, 0f), small, big);
            root.SetActive(true);
            var view = character.ModelModule.ViewModel.transform;
            // Each model is created under the view model as a child named after its prefab, in
            // config order, and stays inactive until the first frame.
            Assert.Equal(new[] { "Small", "Big" }, Enumerable.Range(0, view.childCount).Select(i => view.GetChild(i).name));
            Assert.All(Enumerable.Range(0, 2), i => Assert.False(view.GetChild(i).gameObject.activeSelf));

            // A single frame makes the first model current and active and gives the motor that
            // model's capsule.
            EngineLoop.Step();
            Assert.Equal(view.GetChild(0), character.ModelModule.ViewModel.CurrentModel);
            Assert.True(view.GetChild(0).gameObject.activeSelf);
            Assert.Equal((0.3f, 1.6f), (character.Motor.Capsule.radius, character.Motor.Capsule.height));
            // The virtual target body sits at half the capsule height: 1.6 / 2 = 0.8 for the small
            // model.
            Assert.Equal(0.8f, character.VirtualTargetBody.localPosition.y);

            // ModelNext moves to the big model and brings in its capsule. Called again on the last
            // model, it wraps around to the first.
            character.ModelModule.ModelNext();
            Assert.Equal(view.GetChild(1), character.ModelModule.ViewModel.CurrentModel);
            Assert.False(view.GetChild(0).gameObject.activeSelf);
            Assert.Equal((0.5f, 2f), (character.Motor.Capsule.radius, character.Motor.Capsule.height));
            character.ModelModule.ModelNext();
            Assert.Equal(view.GetChild(0), character.ModelModule.ViewModel.CurrentModel);

            EngineLoop.RunFor(0.3f);
            // Turning off the current model's Animator and stepping one frame is expected to
            // disable the motor, so input cannot move the character after that.
            view.GetChild(0).GetComponent<Animator>().enabled = false;
            EngineLoop.Step();
            var from = character.Motor.TransientPosition;
            Move(character, Vector3.right, 0.5f);
            Assert.False(character.Motor.enabled);
            Assert.Equal(from, character.Motor.TransientPosition);
        }

        /// <summary>A humanoid model prefab holding 024's gun switcher (a pistol and a rifle) and melee switcher (a sword).</summary>
        internal static YuKiModelConfigSo Armed(params TaltaLorWeaponEffectBaseSo[] effects)
        {
            // The humanoid rig lives under an inactive "Assets" object, which keeps it from
            // running as a scene object and lets it serve as the model prefab.
            var animator = CommonScene.Humanoid(Engine.Inactive(new GameObject("Assets")));
            animator.gameObject.AddComponent<TaltaLorAnimatorDispatcherCommon>();
            var body = Engine.Child(animator.gameObject, "ShootBody").AddComponent<TaltaLorShootBody>();
            body.aimTarget = Engine.Child(body.gameObject, "AimTarget").AddComponent<TaltaLorShootAimTarget>();
            body.aimTarget.isHideMeshOnWakeUp = false;
            var guns = Engine.Child(body.gameObject, "Guns").AddComponent<TaltaLorShootSwitcher>();
            // Builds one gun per name, each with a weapon key equal to its name. Each shot pushes
            // what it hits with a velocity change of 5.
            foreach (var name in new[] { "Pistol", "Rifle" })
            {
                var gun = CommonTests.Gun(guns, name, GameAudioBankAPI.ShootGunEvent);
                gun.weaponKey = name;
                var shot = ((TaltaLorShootConfigSo)Engine.Get(gun, "configSo")).weaponConfigArgs;
                shot.force = 5f;
                shot.forceMode = ForceMode.VelocityChange;
            }

            var sword = Engine.Child(Engine.Child(animator.gameObject, "Melee"), "Sword");
            sword.transform.parent.gameObject.AddComponent<TaltaLorMeleeSwitcher>();
            var weapon = sword.AddComponent<TaltaLorMeleeWeapon>();
            weapon.weaponKey = "Sword";
            // The same overlap capsule, between the sword's Start and End children, serves both
            // the primary and the secondary melee attack.
            weapon.overlapCapsulePrimary = weapon.overlapCapsuleSecondary = Engine.Child(sword, "Capsule").AddComponent<TaltaLorOverlapCapsule>();
            weapon.overlapCapsulePrimary.capsuleStart = Engine.Child(sword, "Start").transform;
            weapon.overlapCapsulePrimary.capsuleEnd = Engine.Child(sword, "End").transform;
            var melee = ScriptableObject.CreateInstance<TaltaLorMeleeConfigSo>();
            // Both melee attacks get a one-second clip, since the melee config takes its timing
            // from the clip.
            melee.attackPrimary.animClip = melee.attackSecondary.animClip = new AnimationClip { length = 1f };
            Engine.Set(weapon, "configSo", melee);
            var model = ScriptableObject.CreateInstance<YuKiModelConfigSo>();
            model.modelPrefab = animator.transform;
            model.avatar = animator.avatar;
            // Ragdoll building is turned off for this model.
            model.isHumanRagdollAutoBuild = false;
            // The weapon effects handed in are attached to the model and run when a shot lands,
            // for example a decal or a push.
            model.weaponEffects = effects;
            return model;
        }

        [Fact]
        public void AShootCharacterShowsAGunFiresAndItsShotPushesATaggedCrateAndLeavesADecalKeysPickWeaponsAndALookAtTargetTurnsIt()
        {
            Engine.Fresh();
            CommonScene.Audio("GameAudio", "Shoot_Gun");
            KinematicMotorTests.Floor();
            var decal = Engine.Prefab("Decal").transform;
            var visual = ScriptableObject.CreateInstance<TaltaLorVisualWeaponEffect>();
            Engine.Set(visual, "_decalPrefab", decal);
            // The effects are a decal visual, using the Decal prefab, and a Rigidbody tag effect.
            var character = Character(Vector3.zero, Armed(visual, ScriptableObject.CreateInstance<TaltaLorRigidbodyTagWeaponEffect>()));
            var changes = new System.Collections.Generic.List<YuKiWeaponType>();
            character.OnWeaponChanged += changes.Add;
            var shots = new System.Collections.Generic.List<string>();
            character.WeaponModule.OnAttackPrimaryExecuted += (type, key) => shots.Add(type + " " + key);
            EngineLoop.RunFor(0.2f);
            var guns = character.ModelModule.ViewModel.CurrentShootSwitcher.transform;
            var sword = character.ModelModule.ViewModel.CurrentMeleeSwitcher.transform.GetChild(0);

            // Setting the Shoot type shows the first gun, the pistol, and raises a Shoot change
            // event.
            character.WeaponModule.WeaponType = YuKiWeaponType.Shoot;
            Assert.True(guns.Find("Pistol").gameObject.activeSelf);
            Assert.Equal(YuKiWeaponType.Shoot, changes.Last());
            var shoulder = CommonScene.Bone(character.ModelModule.ViewModel.CurrentAnimatorDispatcher.GetAnimator(), HumanBodyBones.RightShoulder).position;
            // The crate is placed at the right shoulder's height, 4 ahead on z, so a shot from
            // that height is expected to strike it.
            var crate = CommonScene.Crate(new Vector3(shoulder.x, shoulder.y, 4f), 100);
            EngineLoop.RunFor(0.1f);
            // One primary attack reports "Shoot Pistol", pushes the crate along +z and leaves a
            // decal child on the crate whose forward points along +z.
            character.WeaponModule.AttackPrimary();
            Assert.Equal(new[] { "Shoot Pistol" }, shots);
            Assert.True(crate.GetComponent<Rigidbody>().linearVelocity.z > 0f);
            var mark = crate.transform.Find("Decal");
            Assert.True(Vector3.Angle(Vector3.forward, mark.forward) < 1f);

            // A key change switches weapons within Shoot and shows the rifle. A melee key switches
            // the type to Melee and hides the guns.
            character.WeaponModule.ChangeWeaponTypeByKey("Rifle");
            Assert.True(guns.Find("Rifle").gameObject.activeSelf);
            Assert.False(guns.Find("Pistol").gameObject.activeSelf);
            character.WeaponModule.ChangeWeaponTypeByKey("Sword");
            Assert.Equal(YuKiWeaponType.Melee, character.WeaponModule.WeaponType);
            Assert.True(sword.gameObject.activeSelf);
            Assert.False(guns.Find("Rifle").gameObject.activeSelf);
            // The last three changes are the first Shoot, the Shoot raised again by the rifle key,
            // and the Melee change.
            Assert.Equal(new[] { YuKiWeaponType.Shoot, YuKiWeaponType.Shoot, YuKiWeaponType.Melee }, changes.Skip(changes.Count - 3));

            // The target is placed 5 to the -x side under the same root, and within half a second
            // the character turns to face it.
            character.WeaponModule.LookAtTargetTransform = Engine.Child(character.transform.parent.gameObject, "Target", new Vector3(-5f, 0f, 0f)).transform;
            EngineLoop.RunFor(0.5f);
            Assert.True(Vector3.Angle(Vector3.left, character.Motor.CharacterForward) < 2f);
        }

        private static YuKiCrosshairView Crosshair(GameObject root, string name)
        {
            // The image needs a RectTransform, because the tests read the crosshair's scale
            // through it.
            var view = Engine.Child(root, name).AddComponent<YuKiCrosshairView>();
            var image = Engine.Child(view.gameObject, "Image");
            image.AddComponent<RectTransform>();
            view.crosshairImage = image.AddComponent<Image>();
            return view;
        }

        /// <summary>The player as a scene holds it: the new player component over a PlayerInput with the named actions, the orbit camera with its two crosshairs, the character.</summary>
        private static YuKiCamera Player(GameObject root, YuKiCharacter character)
        {
            var go = Engine.Child(root, "Player");
            var actions = ScriptableObject.CreateInstance<InputActionAsset>();
            var map = actions.AddActionMap("Player");
            // These are the action names the player component looks up in its "Player" map. The
            // actions have no bindings, because tests set the device controls directly.
            foreach (var name in new[] { "Move", "Look", "Zoom", "Jump", "Crouch", "Sprint", "Walk", "AttackPrimary", "AttackSecondary", "AttackMiddle" })
                map.AddAction(name);
            var input = go.AddComponent<PlayerInput>();
            input.actions = actions;
            var cameraGo = Engine.Child(root, "Camera");
            cameraGo.AddComponent<Camera>();
            var camera = cameraGo.AddComponent<YuKiCamera>();
            Engine.Set(camera, "_configSo", ScriptableObject.CreateInstance<YuKiCameraConfigSo>());
            var none = Crosshair(root, "None crosshair");
            // The no-weapon crosshair starts out shown, and the weapon crosshair keeps its
            // default.
            none.hideOnAwake = false;
            Engine.Set(camera, "_crosshairNoneView", none);
            Engine.Set(camera, "_crosshairWeaponView", Crosshair(root, "Weapon crosshair"));
            var player = go.AddComponent<YuKiPlayer>();
            Engine.Set(player, "_playerInput", input);
            Engine.Set(player, "_camera", camera);
            Engine.Set(player, "_character", character);
            return camera;
        }

        private static float Scale(YuKiCrosshairView view) => view.crosshairImage.rectTransform.localScale.x;

        [Fact]
        public void PlayerInputMovesRelativeToTheOrbitCameraWhichZoomsInRangeIsPulledInByAWallFollowsTheMouseTopDownAndShowsTheGunCrosshair()
        {
            // Engine.Boot runs before Fresh because this test uses the shared Keyboard.current and
            // Mouse.current devices.
            Engine.Boot();
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var root = Engine.SceneRoot();
            var character = Character(root, Vector3.zero, Armed());
            // With a 90-degree yaw the character faces +x, and the test expects forward input to
            // carry it along +x.
            character.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var camera = Player(root, character);
            root.SetActive(true);
            var follow = character.VirtualFollowPoint;
            var keyboard = Keyboard.current;
            var mouse = Mouse.current;
            try
            {
                keyboard.Set("Move", new Vector2(0f, 1f));
                EngineLoop.RunFor(0.5f);
                // Input is read relative to the camera, so forward movement follows the direction
                // the camera faces behind the character.
                Assert.True(Vector3.Angle(Vector3.right, character.Motor.BaseVelocity) < 1f);
                keyboard.Set("Move", Vector2.zero);
                mouse.Set("Look", new Vector2(10f, 0f));
                EngineLoop.RunFor(0.5f);
                mouse.Set("Look", Vector2.zero);
                EngineLoop.Step();
                // Half a second of mouse look turns the camera's flat direction more than 30
                // degrees away from +x. It stays at its current distance and keeps looking at the
                // follow point.
                Assert.True(Vector3.Angle(Vector3.right, camera.PlanarDirection) > 30f);
                Assert.Equal(camera.Config.currentDistance, (camera.transform.position - follow.position).magnitude, 2);
                Assert.True(Vector3.Angle(camera.transform.forward, follow.position - camera.transform.position) < 1f);

                var none = camera.CrosshairNoneView;
                Assert.True(none.IsShown);
                // Zooming in for a second is expected to reach minDistance, where the no-weapon
                // crosshair shows at its smallest scale. Zooming out for 1.5 seconds is expected
                // to reach maxDistance and the largest scale.
                keyboard.Set("Zoom", -1f);
                EngineLoop.RunFor(1f);
                Assert.Equal(camera.Config.minDistance, camera.Config.currentDistance, 2);
                Assert.Equal(none.minScale, Scale(none));
                keyboard.Set("Zoom", 1f);
                EngineLoop.RunFor(1.5f);
                keyboard.Set("Zoom", 0f);
                Assert.Equal(camera.Config.maxDistance, camera.Config.currentDistance, 2);
                Assert.Equal(none.maxScale, Scale(none));
                // A wall 3 behind the follow point, facing the camera, blocks its line of sight,
                // so the camera is pulled in closer than 3.
                var wall = KinematicMotorTests.Box("Wall", follow.position - camera.transform.forward * 3f, new Vector3(6f, 6f, 0.2f), camera.transform.rotation);
                EngineLoop.RunFor(0.2f);
                Assert.True(camera.Config.currentDistance < 3f);
                Object.Destroy(wall);

                // Turning on TowardsLook orientation while holding a gun moves the follow point to
                // the model's aim point over time. The test expects the weapon crosshair to appear
                // within 2 seconds, though not yet after the first frame.
                character.Config.orientationMethod = YuKiOrientationMethod.TowardsLook;
                character.WeaponModule.WeaponType = YuKiWeaponType.Shoot;
                EngineLoop.Step();
                Assert.False(camera.CrosshairWeaponView.IsShown);
                EngineLoop.RunFor(2f);
                Assert.Equal(character.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo.aimFollowPoint, follow.localPosition);
                Assert.True(camera.CrosshairWeaponView.IsShown);
                Assert.False(none.IsShown);
                // The look-at target is expected to become a YuKiVirtualAimPoint.
                Assert.NotNull(character.WeaponModule.LookAtTargetTransform.GetComponent<YuKiVirtualAimPoint>());

                var topDown = ScriptableObject.CreateInstance<YuKiCameraConfigSo>();
                topDown.cameraViewMode = YuKiCameraViewMode.TopDown;
                topDown.canRotate = false;
                // A top-down config that cannot rotate. After 1.5 seconds the camera should have
                // settled.
                camera.Config = topDown;
                EngineLoop.RunFor(1.5f);
                // The mouse is placed at 90% of the screen's width and 30% of its height and the
                // left button is held. The character should turn toward the point where that
                // screen ray meets the level plane through the character.
                var point = new Vector2(Screen.width * 0.9f, Screen.height * 0.3f);
                mouse.Set("position", point);
                mouse.Press("leftButton");
                EngineLoop.RunFor(1f);
                var ray = camera.CameraAttached.ScreenPointToRay(point);
                new Plane(Vector3.up, character.transform.position).Raycast(ray, out var enter);
                var expected = Vector3.ProjectOnPlane(ray.GetPoint(enter) - character.transform.position, Vector3.up);
                Assert.True(Vector3.Angle(expected, character.Motor.CharacterForward) < 3f);
            }
            finally
            {
                // The devices are shared by all tests, so every control this test touched is reset
                // and a frame is run to apply the reset.
                keyboard.Set("Move", Vector2.zero);
                keyboard.Set("Zoom", 0f);
                mouse.Set("Look", Vector2.zero);
                mouse.Release("leftButton");
                EngineLoop.Step();
            }
        }

        [Fact]
        public void TheCameraServicePublishesEachViewModeChangeOnceAndTheHideChangerMovesItsObjectsToTheIgnoreLayerInItsModeAndBack()
        {
            Engine.Fresh();
            var events = new System.Collections.Generic.List<YuKiCameraViewMode>();
            // A named delegate is kept so exactly the same handler can be unsubscribed in the
            // finally block.
            System.Action<YuKiCameraViewModeEvent> heard = e => events.Add(e.CameraViewMode);
            TaltaLorEventBus.Subscribe(heard);
            try
            {
                // Forces a known starting mode, then clears the list so only the changes made from
                // here are recorded.
                YuKiCameraService.SetViewMode(YuKiCameraViewMode.ThirdPerson);
                events.Clear();
                var root = Engine.SceneRoot();
                var head = Engine.Child(root, "Head");
                head.layer = 3;
                // The changer's object list is set before the root is activated. While the mode is
                // ThirdPerson it leaves the head on its own layer, 3.
                Engine.Set(Engine.Child(root, "Changer").AddComponent<YuKiDynamicHideLayerChanger>(), "_objects", new[] { head });
                root.SetActive(true);
                Assert.Equal(3, head.layer);

                YuKiCameraService.SetViewMode(YuKiCameraViewMode.TopDown);
                // Setting TopDown twice publishes only once. While in TopDown the head is moved to
                // the camera ignore layer, and in FirstPerson it goes back to layer 3.
                YuKiCameraService.SetViewMode(YuKiCameraViewMode.TopDown);
                Assert.Equal(new[] { YuKiCameraViewMode.TopDown }, events);
                Assert.Equal(TaltaLorGameLayers.GetCameraIgnoreLayer(), head.layer);
                YuKiCameraService.SetViewMode(YuKiCameraViewMode.FirstPerson);
                Assert.Equal(new[] { YuKiCameraViewMode.TopDown, YuKiCameraViewMode.FirstPerson }, events);
                Assert.Equal(3, head.layer);
            }
            finally
            {
                // The event bus is static, so the subscription would outlive the test without
                // this.
                TaltaLorEventBus.Unsubscribe(heard);
            }
        }

        [Fact]
        public void AWallInTheIgnoreListIsWalkedThroughAndTheNextOneStopsTheCharacter()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var ignored = KinematicMotorTests.Box("Ignored", new Vector3(2f, 1f, 0f), new Vector3(0.5f, 2f, 4f), Quaternion.identity);
            KinematicMotorTests.Box("Wall", new Vector3(5f, 1f, 0f), new Vector3(0.5f, 2f, 4f), Quaternion.identity);
            var character = Character(Vector3.zero);
            // The first wall is added to the character's ignore list, so the character walks
            // straight through it.
            character.CollisionModule.GetIgnoredColliders().Add(ignored.GetComponent<Collider>());
            EngineLoop.RunFor(0.2f);

            Move(character, Vector3.right, 3f);
            // The character stops at the second wall's near face, which is 5 - 0.25 = 4.75, minus
            // a further 0.35. That gives 4.4, checked to one decimal.
            Assert.Equal(5f - 0.25f - 0.35f, character.Motor.TransientPosition.x, 1);
        }

        [Fact]
        public void WithTheAnimatorOffInputLeavesTheCharacterIdle()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var character = Character(Vector3.zero);
            EngineLoop.RunFor(0.2f);
            // The Animator is switched off, and one frame is stepped so the character reacts
            // before any input arrives.
            character.ModelModule.ViewModel.CurrentAnimatorDispatcher.GetAnimator().enabled = false;
            EngineLoop.Step();

            Play(character, new YuKiCharacterInputs { MoveVector = Vector3.right, IsSprintDown = true });
            // Move and sprint input together still leave no move direction and an Idle state.
            Assert.Equal(Vector3.zero, character.MovementModule.MoveDirection);
            Assert.Equal(YuKiLocomotionMovementState.Idle, character.MovementModule.LocomotionMovementState);
        }

        [Fact]
        public void AWeaponChangeRefusedByTheConditionKeepsTheTypeAndRaisesNothing()
        {
            Engine.Fresh();
            var character = Character(Vector3.zero, Armed());
            // A single frame creates the models, so the switchers exist before the weapon type is
            // set.
            EngineLoop.Step();
            character.WeaponModule.WeaponType = YuKiWeaponType.Shoot;
            var changes = 0;
            character.OnWeaponChanged += _ => changes++;
            // A condition that always refuses means both the type setter and the key change are
            // expected to do nothing: no event, type still Shoot, pistol still shown.
            character.WeaponModule.Condition.Add(() => false);

            character.WeaponModule.WeaponType = YuKiWeaponType.Melee;
            character.WeaponModule.ChangeWeaponTypeByKey("Sword");
            Assert.Equal(YuKiWeaponType.Shoot, character.WeaponModule.WeaponType);
            Assert.Equal(0, changes);
            Assert.True(character.ModelModule.ViewModel.CurrentShootSwitcher.transform.Find("Pistol").gameObject.activeSelf);
        }

        [Fact]
        public void TwoCollidersOfOneBodyEnteringADetectorInOneStepFireOnce()
        {
            Engine.Fresh();
            new GameObject("Pad").AddComponent<BoxCollider>().gameObject.AddComponent<YuKiJumpPad>();
            var go = Engine.Inactive(new GameObject("Body"));
            var motor = go.AddComponent<YuKiMotor>();
            // The child adds a second collider to the same motor's body, and both overlap the pad
            // at the origin in the same step.
            Engine.Child(go, "Second collider", new Vector3(0f, 0.2f, 0f)).AddComponent<BoxCollider>();
            go.SetActive(true);

            EngineLoop.RunFor(0.05f);
            // The asserted 20 is the upward speed the test expects from a single launch, so the
            // two colliders must have produced only one.
            Assert.Equal(20f, motor.BaseVelocity.y);
        }

        [Fact]
        public void UnstableGroundGivesEachMotorItsOwnSlopeLimitBackOnExit()
        {
            Engine.Fresh();
            var zone = new GameObject("Slippery").AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.gameObject.AddComponent<YuKiGroundNotStable>();
            // Both motors start at the origin, inside the zone, each with a different slope limit
            // of its own.
            var first = new GameObject("First").AddComponent<YuKiMotor>();
            var second = new GameObject("Second").AddComponent<YuKiMotor>();
            first.settings.maxStableSlopeAngle = 40f;
            second.settings.maxStableSlopeAngle = 60f;
            EngineLoop.RunFor(0.05f);
            // Inside the zone each motor's limit is 0. Moving each one out to x 5 or -5 must give
            // it back its own value, 40 or 60, and not a value shared between them.
            Assert.Equal((0f, 0f), (first.settings.maxStableSlopeAngle, second.settings.maxStableSlopeAngle));

            first.SetTransformPosition(new Vector3(5f, 0f, 0f));
            second.SetTransformPosition(new Vector3(-5f, 0f, 0f));
            EngineLoop.RunFor(0.05f);
            Assert.Equal((40f, 60f), (first.settings.maxStableSlopeAngle, second.settings.maxStableSlopeAngle));
        }
    }
}

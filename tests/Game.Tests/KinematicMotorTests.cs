/*
 * Tests the kinematic human motor in a freshly reset scene built from box colliders. Each test
 * creates a human, steps the engine loop, and checks the motor's grounding, position, facing and
 * velocity. Movement reaches the motor only through UpdateMovementIntent called before an
 * EngineLoop.Step, so Drive sends the intent again on every frame. Tests that move the motor
 * directly check two things: the position reads back at once, and the next simulated step starts
 * from there. How many steps a duration covers depends on EngineLoop.FrameTime, and one test also
 * changes Time.fixedDeltaTime.
 */
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class KinematicMotorTests
    {
        /// <summary>
        /// The BoxCollider keeps its unit size, so the transform scale sets the box's world extent
        /// and position sets its centre.
        /// </summary>
        internal static GameObject Box(string name, Vector3 position, Vector3 size, Quaternion rotation)
        {
            var go = new GameObject(name);
            go.transform.SetPositionAndRotation(position, rotation);
            go.transform.localScale = size;
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>
        /// The floor is one unit thick and centred half a unit down, so its top face lies at y = 0.
        /// The height checks here rely on that, and KinematicRagdollTests reuses this floor.
        /// </summary>
        internal static GameObject Floor() => Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f), Quaternion.identity);

        /// <summary>A human motor as the scene holds it: a capsule, a kinematic body, the motor and the controller.</summary>
        private static YuKiHumanMotorBehaviour Human(Vector3 position)
        {
            // The object is activated only after both the motor and the behaviour have been added
            // to it.
            var go = Engine.Inactive(new GameObject("Human"));
            go.transform.position = position;
            go.AddComponent<YuKiMotor>();
            var human = go.AddComponent<YuKiHumanMotorBehaviour>();
            go.SetActive(true);
            return human;
        }

        /// <summary>
        /// The step count is seconds / FrameTime rounded up. If FrameTime were 0.02, then 0.5 s
        /// gives 25 steps, and passing exactly FrameTime gives one step. The intent is sent again
        /// before every step.
        /// </summary>
        private static void Drive(YuKiHumanMotorBehaviour human, Vector3 move, float seconds)
        {
            for (var i = 0; i < Mathf.CeilToInt(seconds / EngineLoop.FrameTime); i++)
            {
                human.UpdateMovementIntent(new YuKiHumanMotorBehaviourIntent { MoveDirection = move });
                EngineLoop.Step();
            }
        }

        [Fact]
        public void HumanMotorLandsRunsUpTheRampSlidesAlongTheWallAndJumps()
        {
            Engine.Fresh();
            Floor();
            // The wall is centred at x = -5 and is one unit thick, so its face is at x = -4.5.
            Box("Wall", new Vector3(-5f, 1f, 0f), new Vector3(1f, 4f, 40f), Quaternion.identity);
            var slope = Quaternion.Euler(-20f, 0f, 0f);
            // Euler(-20, 0, 0) pitches the box up. Offsetting the centre by the rotated (0, -0.5,
            // 5) puts the top face's near edge at (0, 0, 5), and from there the surface rises 20°
            // towards +z.
            Box("Ramp", new Vector3(0f, 0f, 5f) + slope * new Vector3(0f, -0.5f, 5f), new Vector3(4f, 1f, 10f), slope);
            var human = Human(new Vector3(0f, 2f, 0f));
            var motor = human.Motor;
            var landed = 0;
            human.OnLanded += () => landed++;

            // The human is dropped from y = 2. It must land exactly once and rest
            // CollisionOffsetCorrect above the floor top, to three decimals.
            EngineLoop.RunFor(1f);
            Assert.Equal(1, landed);
            Assert.True(motor.GroundingStatus.IsStableOnGround);
            Assert.Equal(motor.CollisionOffsetCorrect, motor.TransientPosition.y, 3);

            // After half a second of input to the right, the character should face right within 5°
            // and move at about 5 units per second.
            Drive(human, Vector3.right, 0.5f);
            Assert.True(Vector3.Angle(motor.CharacterForward, Vector3.right) < 5f);
            Assert.Equal(5f, motor.BaseVelocity.magnitude, 1);

            motor.SetTransformPositionAndRotation(new Vector3(0f, 0.01f, 2f), Quaternion.identity);
            // The human is moved one frame at a time from z = 2 onto the ramp, which starts at z =
            // 5. Stability is checked after each frame, so a single ungrounded frame at the edge
            // fails the test.
            for (var i = 0; i < 120; i++)
            {
                Drive(human, Vector3.forward, EngineLoop.FrameTime);
                Assert.True(motor.GroundingStatus.IsStableOnGround);
            }

            Assert.True(motor.TransientPosition.y > 2f);
            // On the ramp the height must follow tan 20° × (z − 5). For example, y > 2 needs z − 5
            // > 2 / 0.364 ≈ 5.5.
            Assert.Equal(Mathf.Tan(20f * Mathf.Deg2Rad) * (motor.TransientPosition.z - 5f), motor.TransientPosition.y, 1);

            motor.SetTransformPosition(new Vector3(-2f, 0.01f, -8f));
            // The human pushes diagonally into the wall for 1.5 s. It must end pinned about half a
            // unit off the wall face at -4.5, while its z still grows, so it slides rather than
            // sticks.
            Drive(human, new Vector3(-1f, 0f, 1f).normalized, 1.5f);
            Assert.Equal(-4f, motor.TransientPosition.x, 1);
            Assert.True(motor.TransientPosition.z > -5f);

            // The jump is pressed once. The following frames send the default intent, so the rise
            // comes from that single press, and top records the peak height.
            human.UpdateMovementIntent(new YuKiHumanMotorBehaviourIntent { IsJumpDown = true });
            var top = 0f;
            for (var i = 0; i < 20; i++)
            {
                human.UpdateMovementIntent(default);
                EngineLoop.Step();
                top = Mathf.Max(top, motor.TransientPosition.y);
            }

            Assert.True(top > 1.5f);
            // After a second of falling, landed reaching 2 shows that the jump's landing fired
            // OnLanded again.
            EngineLoop.RunFor(1f);
            Assert.Equal(2, landed);
        }

        [Fact]
        public void HumanMotorToldToGoStraightBackTurnsRoundUprightAndGrounded()
        {
            Engine.Fresh();
            Floor();
            var human = Human(new Vector3(0f, 0.01f, 0f));
            var motor = human.Motor;
            EngineLoop.RunFor(0.2f);

            // Reversing a character that faces forward is a 180° turn. The asserts require a full
            // turn, no tilt off the vertical, contact kept with the floor, and real travel
            // backwards.
            Drive(human, Vector3.back, 1f);

            Assert.True(Vector3.Angle(Vector3.back, motor.CharacterForward) < 5f);
            Assert.True(Vector3.Angle(Vector3.up, motor.CharacterUp) < 0.01f);
            Assert.True(motor.GroundingStatus.IsStableOnGround);
            Assert.True(motor.TransientPosition.z < -2f);
        }

        [Fact]
        public void SetTransformPositionAndRotationReadsBackAtOnceAndTheNextStepStartsThere()
        {
            Engine.Fresh();
            Floor();
            var human = Human(new Vector3(0f, 0.01f, 0f));
            var motor = human.Motor;
            EngineLoop.RunFor(0.2f);

            var turned = Quaternion.Euler(0f, 90f, 0f);
            // A 90° yaw makes forward point to world right and right point to world back. Both
            // must read back before any step runs.
            motor.SetTransformPositionAndRotation(new Vector3(3f, 0.01f, 4f), turned, true);
            Assert.Equal(new Vector3(3f, 0.01f, 4f), motor.TransientPosition);
            Assert.True(Vector3.Angle(Vector3.right, motor.CharacterForward) < 0.01f);
            Assert.True(Vector3.Angle(Vector3.back, motor.CharacterRight) < 0.01f);

            Drive(human, Vector3.right, 0.2f);
            // Moving right for 0.2 s must leave z unchanged to three decimals and move x by less
            // than one unit, so the step began at the set position.
            Assert.Equal(4f, motor.TransientPosition.z, 3);
            Assert.True(motor.TransientPosition.x > 3f && motor.TransientPosition.x < 4f);
        }

        [Fact]
        public void ForceUnGroundLetsTheCharacterLeaveTheGroundAndSlopeLimitZeroMakesAFlatFloorUnstable()
        {
            Engine.Fresh();
            Floor();
            var human = Human(new Vector3(0f, 0.01f, 0f));
            var motor = human.Motor;
            EngineLoop.RunFor(0.2f);

            // Upward velocity alone does not lift a grounded motor. After 0.1 s it is still stable
            // and at the same height.
            motor.BaseVelocity = Vector3.up * 3f;
            EngineLoop.RunFor(0.1f);
            Assert.True(motor.GroundingStatus.IsStableOnGround);
            Assert.Equal(0.01f, motor.TransientPosition.y, 3);

            motor.BaseVelocity = Vector3.up * 3f;
            // ForceUnGround together with the same upward velocity does let it rise above 0.1.
            motor.ForceUnGround();
            EngineLoop.RunFor(0.1f);
            Assert.False(motor.GroundingStatus.IsStableOnGround);
            Assert.True(motor.TransientPosition.y > 0.1f);

            EngineLoop.RunFor(1f);
            // With the stable slope limit at zero, even the flat floor is detected but counts as
            // unstable.
            motor.settings.maxStableSlopeAngle = 0f;
            EngineLoop.RunFor(0.1f);
            Assert.True(motor.GroundingStatus.FoundAnyGround);
            Assert.False(motor.GroundingStatus.IsStableOnGround);
        }

        [Fact]
        public void AMotorWithoutCharacterOrDisabledStaysPut()
        {
            Engine.Fresh();
            Floor();
            // This motor has no human behaviour. Its BaseVelocity is set, yet its position must
            // not change.
            var bare = Engine.Inactive(new GameObject("Bare"));
            bare.transform.position = new Vector3(5f, 2f, 0f);
            var bareMotor = bare.AddComponent<YuKiMotor>();
            bare.SetActive(true);
            bareMotor.BaseVelocity = Vector3.forward;
            var human = Human(new Vector3(0f, 2f, 0f));
            // With simulation turned off, the human stays at y = 2 even though it is driven and
            // has nothing under it.
            human.SetHumanMotorSimulationEnabled(false);

            Drive(human, Vector3.forward, 0.5f);

            Assert.Equal(new Vector3(5f, 2f, 0f), bareMotor.TransientPosition);
            Assert.Equal(new Vector3(0f, 2f, 0f), human.Motor.TransientPosition);
        }

        [Fact]
        public void AJumpPressedOnAFrameWithoutAPhysicsStepIsKeptForTheNextStep()
        {
            Engine.Fresh();
            Floor();
            var human = Human(new Vector3(0f, 0.01f, 0f));
            EngineLoop.RunFor(0.2f);
            // With fixed steps of 0.1 s, several frames pass between physics steps. The jump frame
            // leaves the height at 0.01, and the later frames send no jump, so the rise above 0.5
            // proves the press was kept.
            Time.fixedDeltaTime = 0.1f;

            human.UpdateMovementIntent(new YuKiHumanMotorBehaviourIntent { IsJumpDown = true });
            EngineLoop.Step();
            Assert.Equal(0.01f, human.Motor.TransientPosition.y, 3);
            for (var i = 0; i < 12; i++)
            {
                human.UpdateMovementIntent(default);
                EngineLoop.Step();
            }

            Assert.True(human.Motor.TransientPosition.y > 0.5f);
        }
    }
}

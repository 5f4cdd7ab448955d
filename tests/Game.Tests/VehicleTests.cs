/*
 * Runs vehicle, turret and orbit components through the engine loop with input and physics. Car
 * and Turret build each rig on an inactive GameObject and fill its fields by name before
 * activating it, so the components start fully wired. The car test holds a stick value on the
 * keyboard and checks wheel torque, steering and brakes. The turret tests set intents or place
 * detection targets, then check where the turret faces and that nothing is logged. The last test
 * checks an orbiting object's path and heading.
 */
using Solbetor.Core;
using Solbetor.GamePlay;
using Solbetor.Vehicle;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Game.Tests
{
    public class VehicleTests
    {
        /// <summary>
        /// Field names on the vehicle engine in wheel order: indices 0 and 1 are the front wheels
        /// and 2 and 3 the rear; each name plus Mesh names the matching mesh field.
        /// </summary>
        private static readonly string[] Wheels = { "frontLeftWheel", "frontRightWheel", "rearLeftWheel", "rearRightWheel" };

        /// <summary>A car as the scene holds it: body, four wheel colliders with their meshes, the engine, its driver and config.</summary>
        private static (T Engine, WheelCollider[] Wheels) Car<T, TDriver>(string configField, YuVeWheelTorqueMode torqueMode)
            where T : YuVeVehicleBase where TDriver : MonoBehaviour
        {
            // Built inactive so every field below is set before the components wake at
            // SetActive(true).
            var go = Engine.Inactive(new GameObject("Car"));
            // Gravity is off, so the body does not fall during the test.
            go.AddComponent<Rigidbody>().useGravity = false;
            var engine = go.AddComponent<T>();
            var wheels = new WheelCollider[4];
            for (var i = 0; i < 4; i++)
            {
                wheels[i] = Engine.Child(go, Wheels[i]).AddComponent<WheelCollider>();
                Engine.Set(engine, Wheels[i], wheels[i]);
                Engine.Set(engine, Wheels[i] + "Mesh", Engine.Child(go, Wheels[i] + "Mesh").transform);
            }

            var config = ScriptableObject.CreateInstance<YuVeFourWheelConfig>();
            config.torqueMode = torqueMode;
            // The two engine types name their config field differently, which is why configField
            // is passed in.
            Engine.Set(engine, configField, config);
            // Points the driver component at the engine it feeds.
            Engine.Set(go.AddComponent<TDriver>(), "_engine", engine);
            go.SetActive(true);
            return (engine, wheels);
        }

        private static void MainCamera()
        {
            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
        }

        [Fact]
        public void CarsDriveTheirAxleSteerTowardTheStickCutTorqueAtTopSpeedAndBrakeWithInputOff()
        {
            Engine.Boot();
            Engine.Fresh();
            MainCamera();
            // The arcade car drives the rear axle and the simulator car the front axle.
            var (arcade, arcadeWheels) = Car<YuVeVehicleFourWheelArcadeEngine, YuVeVehicleArcadeInputTest>("config", YuVeWheelTorqueMode.Rear);
            var (simulator, simulatorWheels) = Car<YuVeVehicleFourWheelSimulatorEngine, YuVeVehicleSimulatorInputTest>("_config", YuVeWheelTorqueMode.Front);

            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            EngineLoop.RunFor(0.4f);
            // Full forward stick puts 400 on each driven wheel, nothing on the other axle and no
            // brake.
            Assert.Equal(400f, arcadeWheels[2].motorTorque);
            Assert.Equal(400f, arcadeWheels[3].motorTorque);
            Assert.Equal(0f, arcadeWheels[0].motorTorque);
            Assert.Equal(0f, arcadeWheels[2].brakeTorque);
            Assert.Equal(400f, simulatorWheels[0].motorTorque);
            Assert.Equal(0f, simulatorWheels[2].motorTorque);

            // The normalized diagonal has x and y both about 0.707.
            Keyboard.current.Set("Move", new Vector2(1f, 1f).normalized);
            EngineLoop.RunFor(0.4f);
            Assert.Equal(12.5f, arcadeWheels[0].steerAngle, 2);

            // 121 km/h ÷ 3.6 ≈ 33.6 m/s along the car's forward is above its top speed, so the
            // drive torque is cut to 0.
            arcade.GetComponent<Rigidbody>().linearVelocity = arcade.transform.forward * (121f / 3.6f);
            EngineLoop.RunFor(0.4f);
            Assert.Equal(0f, arcadeWheels[2].motorTorque);

            // With input off, every wheel of both cars gets a brake torque of 3000 within 0.1 s,
            // although the stick is still held.
            arcade.IsInputEnabled = false;
            simulator.IsInputEnabled = false;
            EngineLoop.RunFor(0.1f);
            Assert.All(arcadeWheels, wheel => Assert.Equal(3000f, wheel.brakeTorque));
            Assert.All(simulatorWheels, wheel => Assert.Equal(3000f, wheel.brakeTorque));
            // Clears the stick value held on the shared keyboard device.
            Keyboard.current.Set("Move", Vector2.zero);
        }

        /// <summary>A turret as the scene holds it: base, turret, cannon and one laser point.</summary>
        private static (T Turret, GameObject Laser) Turret<T>(Vector3 position) where T : YuVeTurret
        {
            // The root is the base, Turret yaws under it, Cannon sits one unit up under Turret,
            // and Lasers holds the single laser point.
            var go = Engine.Inactive(new GameObject("TurretRoot"));
            go.transform.position = position;
            var turret = Engine.Child(go, "Turret", position);
            var cannon = Engine.Child(turret, "Cannon", position + Vector3.up);
            var lasers = Engine.Child(cannon, "Lasers", position);
            var laser = Engine.Child(lasers, "Laser", position);
            var multiple = lasers.AddComponent<TaltaLorTransformMultiple>();
            Engine.Set(multiple, "_list", new[] { laser.transform });
            var component = go.AddComponent<T>();
            Engine.Set(component, "_base", go.transform);
            Engine.Set(component, "_turret", turret.transform);
            Engine.Set(component, "_cannon", cannon.transform);
            Engine.Set(component, "_laserPoints", multiple);
            go.SetActive(true);
            return (component, laser);
        }

        [Fact]
        public void TurretsTurnTowardTheirAimWithLasersAndTheAutoTurretLocksATargetInItsBand()
        {
            Engine.Fresh();
            var (turret, laser) = Turret<YuVeTurret>(Vector3.zero);
            // The aim point (10,1,10) lies along (1,0,1) on the ground plane, and the turret's
            // forward is compared with that flat direction.
            turret.SetIntent(new YuVeTurretIntent { AimEnabled = true, LaserVisible = true, AimPosition = new Vector3(10f, 1f, 10f) });
            EngineLoop.RunFor(2f);
            Assert.True(laser.activeSelf);
            var turretTransform = turret.transform.Find("Turret");
            Assert.True(Vector3.Angle(turretTransform.forward, new Vector3(1f, 0f, 1f)) < 1f);
            // Toggling the component off and on must not switch the laser off.
            turret.enabled = false;
            turret.enabled = true;
            EngineLoop.RunFor(0.1f);
            Assert.True(laser.activeSelf);

            // The auto turret at x = 50 detects on every layer while ignoring colliders under its
            // own root.
            var (auto, _) = Turret<YuVeAutoTurret>(new Vector3(50f, 0f, 0f));
            Engine.Set(auto, "_detectingLayerMask", (LayerMask)~0);
            Engine.Set(auto, "_detectingIgnoreRoot", auto.transform);
            auto.IsDetecting = true;
            // The box at (40,1,0) lies in the -x direction from the turret, so the turret should
            // end up facing Vector3.left.
            KinematicMotorTests.Box("Target", new Vector3(40f, 1f, 0f), Vector3.one, Quaternion.identity);
            EngineLoop.RunFor(4f);
            Assert.Equal("Target", auto.Target.name);
            Assert.True(auto.IsTargetAimed);
            Assert.True(Vector3.Angle(auto.transform.Find("Turret").forward, Vector3.left) < 1f);
        }

        [Fact]
        public void AnAutoTurretWhoseTargetIsDestroyedStopsAimingWithNothingLoggedAndLocksTheNextTargetInRange()
        {
            Engine.Fresh();
            var (auto, _) = Turret<YuVeAutoTurret>(Vector3.zero);
            Engine.Set(auto, "_detectingLayerMask", (LayerMask)~0);
            Engine.Set(auto, "_detectingIgnoreRoot", auto.transform);
            auto.IsDetecting = true;
            var first = KinematicMotorTests.Box("First", new Vector3(-10f, 1f, 0f), Vector3.one, Quaternion.identity);
            EngineLoop.RunFor(2f);
            Assert.True(auto.IsAutoAiming);
            var errors = Engine.Errors(() =>
            {
                // Destroying the locked target must stop auto-aiming within 0.5 s and log nothing.
                Object.Destroy(first);
                EngineLoop.RunFor(0.5f);
                Assert.False(auto.IsAutoAiming);
                // The next box at x = +10 gets locked, so the turret ends up facing Vector3.right.
                KinematicMotorTests.Box("Next", new Vector3(10f, 1f, 0f), Vector3.one, Quaternion.identity);
                EngineLoop.RunFor(4f);
            });

            Assert.Equal("", errors);
            Assert.Equal("Next", auto.Target.name);
            Assert.True(auto.IsTargetAimed);
            Assert.True(Vector3.Angle(auto.transform.Find("Turret").forward, Vector3.right) < 1f);
        }

        [Fact]
        public void ATurretWithoutACannonIdlesAndGoesBackToRestAfterResetWithNothingLogged()
        {
            Engine.Fresh();
            var (turret, _) = Turret<YuVeTurret>(Vector3.zero);
            // Removes the cannon reference after activation.
            Engine.Set(turret, "_cannon", null);
            var turretTransform = turret.transform.Find("Turret");
            var errors = Engine.Errors(() =>
            {
                EngineLoop.RunFor(0.2f);
                turret.SetIntent(new YuVeTurretIntent { AimEnabled = true, AimPosition = new Vector3(10f, 0f, 0f) });
                EngineLoop.RunFor(0.5f);
                // Even without a cannon, the turret yaws more than 20 degrees away from its rest
                // forward, toward the aim point (10,0,0).
                Assert.True(Vector3.Angle(turretTransform.forward, Vector3.forward) > 20f);
                // Resetting the intent sends the turret back to the +z forward it started with.
                turret.ResetIntent();
                EngineLoop.RunFor(1f);
            });

            Assert.Equal("", errors);
            Assert.True(Vector3.Angle(turretTransform.forward, Vector3.forward) < 0.01f);
        }

        [Fact]
        public void OrbitGoesAQuarterRoundInAQuarterLapAtItsHeightFacingItsTravel()
        {
            Engine.Fresh();
            var center = new GameObject("Center");
            center.transform.position = new Vector3(0f, 2f, 0f);
            var go = Engine.Inactive(new GameObject("Moon"));
            // The moon starts 5 units from the centre, at the same height.
            go.transform.position = new Vector3(0f, 2f, 5f);
            var orbit = go.AddComponent<YuGpRotateOrbit>();
            Engine.Set(orbit, "_center", center.transform);
            go.SetActive(true);

            // A quarter of the circumference at radius 5 is 2π·5/4 ≈ 7.85 units; divided by 2 that
            // is about 3.93 s, the time travel at 2 units per second needs.
            EngineLoop.RunFor(2f * Mathf.PI * 5f / 2f / 4f);
            // Moving from (0,2,5) to (5,2,0), the moon heads toward -z at the end, so it faces
            // Vector3.back, and its height stays 2.
            Assert.True(Vector3.Distance(new Vector3(5f, 2f, 0f), go.transform.position) < 0.1f);
            Assert.True(Vector3.Angle(Vector3.back, go.transform.forward) < 2f);
        }
    }
}

using Solbetor.ExtCamera;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CameraTests
    {
        private static readonly Vector3 RootOffset = new Vector3(0, 1.5f, 0);

        /// <summary>A per-view config asset as the inspector would fill it.</summary>
        internal static YuCaCameraConfig View(string name, float fov, float distance, float pitch = 20f, float minPitch = -80f, float maxPitch = 80f)
        {
            var config = ScriptableObject.CreateInstance<YuCaCameraConfig>();
            config.name = name;
            Engine.Set(config, "_lensSettings", new YuCaLensSettings { fieldOfView = fov });
            Engine.Set(config, "_zoomSettings", new YuCaZoomSettings { defaultDistance = distance, minDistance = 2f, maxDistance = 10f });
            Engine.Set(config, "_rotationSettings", new YuCaRotationSettings { defaultPitchAngle = pitch, minPitchAngle = minPitch, maxPitchAngle = maxPitch });
            return config;
        }

        /// <summary>The manager config: Default, Aim, FirstPerson and Death differ; Temporary takes the default.</summary>
        internal static YuCaCameraManagerConfig Configs(YuCaCameraConfig defaultView = null, YuCaCameraConfig aimView = null)
        {
            var config = ScriptableObject.CreateInstance<YuCaCameraManagerConfig>();
            config.trackingRootOffset = RootOffset;
            config.defaultConfig = defaultView ?? View("Default", 50f, 6f);
            config.settings = new[]
            {
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.Aim, cameraConfig = aimView ?? View("Aim", 35f, 3f) },
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.FirstPerson, cameraConfig = View("FirstPerson", 80f, 2f, 0f) },
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.Death, cameraConfig = View("Death", 70f, 9f, 60f) },
            };
            return config;
        }

        /// <summary>A scene's camera rig under root, and Camera.main; root stays inactive.</summary>
        internal static YuCaCameraManager Rig(GameObject root, YuCaCameraManagerConfig config = null, string name = "CameraRig")
        {
            var main = Engine.Child(root, "Main Camera");
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            var manager = Engine.Child(root, name).AddComponent<YuCaCameraManager>();
            Engine.Set(manager, "Config", config ?? Configs());
            return manager;
        }

        /// <summary>A character with a capsule, as a scene would hold it.</summary>
        internal static Transform Character(GameObject root, string name, Vector3 position)
        {
            var character = Engine.Child(root, name, position);
            character.AddComponent<CapsuleCollider>();
            return character.transform;
        }

        /// <summary>Frames in which the driver (004's InputBehaviour, here the test) hands the rig its intent.</summary>
        internal static void Run(YuCaCameraManager manager, float seconds, YuCaCameraIntent intent = default)
        {
            for (var t = 0f; t < seconds; t += EngineLoop.FrameTime)
            {
                manager.LateTick(intent, Time.deltaTime);
                EngineLoop.Step();
            }
        }

        internal static Vector3 Behind(Vector3 pivot, float yaw, float pitch, float distance) =>
            pivot - Quaternion.Euler(pitch, yaw, 0f) * Vector3.forward * distance;

        internal static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
            Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");

        [Fact]
        public void EachViewHasItsCameraAndCameraMainShowsTheLiveOne()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var manager = Rig(root);
            var character = Character(root, "Hero", new Vector3(10, 0, 5));
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);

            Run(manager, 0.2f);

            var main = Camera.main;
            var pivot = character.position + RootOffset;
            Assert.NotNull(GameObject.Find("▶ Default"));
            foreach (var view in new[] { "Aim", "Death", "FirstPerson", "Temporary" })
                Assert.NotNull(GameObject.Find(view));
            Near(Behind(pivot, 0f, 20f, 6f), main.transform.position);
            Assert.Equal(50f, main.fieldOfView, 3);

            manager.CameraSwitchViewAimDefault(true);
            Run(manager, 0.1f);
            Assert.NotNull(GameObject.Find("▶ Aim"));
            Assert.True(Vector3.Distance(pivot, main.transform.position) > 3.1f);
            Run(manager, 0.6f);
            Near(Behind(pivot, 0f, 20f, 3f), main.transform.position);
            Assert.Equal(35f, main.fieldOfView, 3);

            Assert.True(manager.SetCameraView(YuCaCameraView.FirstPerson));
            Run(manager, 0.6f);
            Near(Behind(pivot, 0f, 0f, 2f), main.transform.position);
            Assert.Equal(80f, main.fieldOfView, 3);

            Assert.True(manager.SetCameraView(YuCaCameraView.Death));
            Run(manager, 0.6f);
            Near(Behind(pivot, 0f, 60f, 9f), main.transform.position);
            Assert.Equal(70f, main.fieldOfView, 3);
        }
    }
}

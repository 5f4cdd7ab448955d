/*
 * Provides the camera fixtures the other camera test classes import statically, and uses them to
 * test view switching, occlusion and the crosshair. A test calls Engine.Fresh, builds an inactive
 * root with Scene, adds a rig with Rig and a character with Character, activates the root and sets
 * the tracking parent. It then advances time with Run, which hands the rig its intent through
 * Driver. Expected camera poses come from Behind and Yaw and are compared with Near, so each
 * view's pose follows from its config's pitch and distance around the character position plus
 * RootOffset.
 */
using Solbetor.ExtCamera;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Height of the pivot above the tracked character. Expected poses add it to the character
        /// position: a character at (10,0,5) gives the pivot (10,1.5,5).
        /// </summary>
        internal static readonly Vector3 RootOffset = new Vector3(0, 1.5f, 0);

        /// <summary>A per-view config asset as the inspector would fill it.</summary>
        internal static YuCaCameraConfig View(string name, float fov, float distance, float pitch = 20f, float minPitch = -80f, float maxPitch = 80f)
        {
            var config = ScriptableObject.CreateInstance<YuCaCameraConfig>();
            config.name = name;
            Engine.Set(config, "_lensSettings", new YuCaLensSettings { fieldOfView = fov });
            // Every view shares the zoom range 2..10. Only fov, default distance and pitch vary,
            // so the tests tell views apart by those.
            Engine.Set(config, "_zoomSettings", new YuCaZoomSettings { defaultDistance = distance, minDistance = 2f, maxDistance = 10f });
            Engine.Set(config, "_rotationSettings", new YuCaRotationSettings { defaultPitchAngle = pitch, minPitchAngle = minPitch, maxPitchAngle = maxPitch });
            return config;
        }

        /// <summary>The manager config: Default, Aim, FirstPerson and Death differ; Temporary takes the default.</summary>
        internal static YuCaCameraManagerConfig Configs(YuCaCameraConfig defaultView = null, YuCaCameraConfig aimView = null)
        {
            var config = ScriptableObject.CreateInstance<YuCaCameraManagerConfig>();
            config.trackingRootOffset = RootOffset;
            // Each override replaces only its own view, so a test can swap the Default or Aim
            // config while the other views keep the values the camera tests expect.
            config.defaultConfig = defaultView ?? View("Default", 50f, 6f);
            config.settings = new[]
            {
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.Aim, cameraConfig = aimView ?? View("Aim", 35f, 3f) },
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.FirstPerson, cameraConfig = View("FirstPerson", 80f, 2f, 0f) },
                new YuCaCameraManagerConfig.YuCaTpcManagerSetting { cameraView = YuCaCameraView.Death, cameraConfig = View("Death", 70f, 9f, 60f) },
            };
            return config;
        }

        /// <summary>An inactive scene root holding Camera.main.</summary>
        internal static GameObject Scene()
        {
            var root = Engine.SceneRoot();
            var main = Engine.Child(root, "Main Camera");
            // Camera.main looks cameras up by this tag, so without it the rig and the asserts
            // would find no main camera.
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            return root;
        }

        /// <summary>A scene's camera rig under parent, driven by the test's Driver or else by its own input.</summary>
        internal static YuCaCameraManager Rig(GameObject parent, YuCaCameraManagerConfig config = null, bool driven = true, string name = "CameraRig")
        {
            var manager = Engine.Child(parent, name).AddComponent<YuCaCameraManager>();
            Engine.Set(manager, "Config", config ?? Configs());
            // A driven rig gets Driver and moves only through Run. An undriven one gets
            // YuCaCameraManagerInput instead, and Run would fail on it because it has no Driver to
            // take the intent.
            if (driven) manager.gameObject.AddComponent<Driver>();
            else manager.gameObject.AddComponent<YuCaCameraManagerInput>();
            return manager;
        }

        /// <summary>A character with a capsule, as a scene would hold it.</summary>
        internal static Transform Character(GameObject root, string name, Vector3 position)
        {
            var character = Engine.Child(root, name, position);
            character.AddComponent<CapsuleCollider>();
            return character.transform;
        }

        /// <summary>The rig's driver, as 004's InputBehaviour: hands the rig its intent each LateUpdate.</summary>
        internal sealed class Driver : MonoBehaviour
        {
            /// <summary>
            /// Read on every LateUpdate until it is replaced, so one intent keeps acting across all
            /// frames of a Run.
            /// </summary>
            public YuCaCameraIntent Intent;

            private void LateUpdate() => GetComponent<YuCaCameraManager>().LateTick(Intent, Time.deltaTime);
        }

        internal static void Run(YuCaCameraManager manager, float seconds, YuCaCameraIntent intent = default)
        {
            // Omitting the intent resets it to default, so input from an earlier Run never carries
            // over.
            manager.GetComponent<Driver>().Intent = intent;
            EngineLoop.RunFor(seconds);
        }

        /// <summary>
        /// Puts the camera distance units back from pivot along the forward vector rotated by pitch
        /// about X, then by yaw. For yaw 0, pitch 20 and distance 6, forward is (0, −0.342, 0.940),
        /// so the camera sits at pivot + (0, 2.05, −5.64).
        /// </summary>
        internal static Vector3 Behind(Vector3 pivot, float yaw, float pitch, float distance) =>
            pivot - Quaternion.Euler(pitch, yaw, 0f) * Vector3.forward * distance;

        /// <summary>
        /// Projects forward onto the ground plane before reading the angle, so pitch does not
        /// disturb the heading. A camera tilted 20° down while facing +X still reads 90.
        /// </summary>
        internal static float Yaw(Transform camera) => Quaternion.LookRotation(Vector3.ProjectOnPlane(camera.forward, Vector3.up)).eulerAngles.y;

        /// <summary>
        /// Compares by distance with a default tolerance of 0.01 and puts both vectors in the
        /// failure message.
        /// </summary>
        internal static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
            Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");

        [Fact]
        public void EachViewHasItsCameraAndCameraMainShowsTheLiveOne()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var character = Character(root, "Hero", new Vector3(10, 0, 5));
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);

            Run(manager, 0.2f);

            var main = Camera.main;
            var pivot = character.position + RootOffset;
            // The live camera is expected under its view name with a ▶ prefix and the others under
            // their plain names, so each Find also checks which camera is live.
            Assert.NotNull(GameObject.Find("▶ Default"));
            foreach (var view in new[] { "Aim", "Death", "FirstPerson", "Temporary" })
                Assert.NotNull(GameObject.Find(view));
            // The pivot is (10,1.5,5), so at yaw 0, pitch 20 and distance 6 the camera should be
            // near (10,3.55,−0.64).
            Near(Behind(pivot, 0f, 20f, 6f), main.transform.position);
            Assert.Equal(50f, main.fieldOfView, 3);

            manager.CameraSwitchViewAimDefault(true);
            Run(manager, 0.1f);
            Assert.NotNull(GameObject.Find("▶ Aim"));
            // After only 0.1 s the camera must still be more than Aim's distance of 3 from the
            // pivot, which shows the switch blends rather than cuts. The next 0.6 s lets it
            // arrive.
            Assert.True(Vector3.Distance(pivot, main.transform.position) > 3.1f);
            Run(manager, 0.6f);
            Near(Behind(pivot, 0f, 20f, 3f), main.transform.position);
            Assert.Equal(35f, main.fieldOfView, 3);

            Assert.True(manager.SetCameraView(YuCaCameraView.FirstPerson));
            Run(manager, 0.6f);
            // FirstPerson's config has pitch 0, so the camera sits level, 2 units straight behind
            // the pivot.
            Near(Behind(pivot, 0f, 0f, 2f), main.transform.position);
            Assert.Equal(80f, main.fieldOfView, 3);

            Assert.True(manager.SetCameraView(YuCaCameraView.Death));
            Run(manager, 0.6f);
            Near(Behind(pivot, 0f, 60f, 9f), main.transform.position);
            Assert.Equal(70f, main.fieldOfView, 3);
        }

        private static YuCaCameraOccludable Wall(GameObject root, string name, float z, YuCaCameraOccludable.Mode mode)
        {
            // Each wall is 4×4 and 0.2 thick, centred 2 up on x = 0. At z −3 and −2 both stand
            // between the Default camera near z −5.6 and the character at the origin.
            var wall = Engine.Child(root, name, new Vector3(0, 2, z));
            wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
            var renderer = Engine.Child(wall, "Mesh").AddComponent<MeshRenderer>();
            // The tint has full alpha, so the later asserts can tell a faded colour (alpha 0.3
            // with green still 0.5) from the original.
            renderer.sharedMaterial = new Material((Shader)null) { color = new Color(1f, 0.5f, 0.5f, 1f) };
            var occludable = wall.AddComponent<YuCaCameraOccludable>();
            Engine.Set(occludable, "_mode", mode);
            Engine.Set(occludable, "_transparentAlpha", 0.3f);
            return occludable;
        }

        private static Color BlockColor(Renderer renderer)
        {
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            // Reads the block's Properties.Colors dictionary through Engine.Get. Returns
            // Color.clear when no _Color has been set on the block.
            var colors = (System.Collections.Generic.Dictionary<int, Color>)Engine.Get(Engine.Get(block, "Properties"), "Colors");
            return colors.TryGetValue(Shader.PropertyToID("_Color"), out var color) ? color : Color.clear;
        }

        [Fact]
        public void OcclusionHidesOrFadesTheWallsBetweenCameraAndCharacterAndRestoresThem()
        {
            Engine.Fresh();
            var root = Scene();
            var manager = Rig(root);
            var occlusion = manager.gameObject.AddComponent<YuCaCameraOcclusionSystem>();
            // A mask of −1 has every bit set, so walls on any layer are tested.
            Engine.Set(occlusion, "_occlusionMask", (LayerMask)(-1));
            var character = Character(root, "Hero", Vector3.zero);
            var hidden = Wall(root, "Hedge", -3f, YuCaCameraOccludable.Mode.Hide);
            var faded = Wall(root, "Glass", -2f, YuCaCameraOccludable.Mode.Transparent);
            var hiddenRenderer = hidden.GetComponentInChildren<Renderer>(true);
            var fadedRenderer = faded.GetComponentInChildren<Renderer>(true);
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);

            Run(manager, 0.1f);

            Assert.True(hidden.IsOccluded && faded.IsOccluded);
            // Hide disables the renderer. Transparent keeps the renderer enabled and writes alpha
            // 0.3 through the property block, keeping the material's green.
            Assert.False(hiddenRenderer.enabled);
            Assert.True(fadedRenderer.enabled);
            Assert.Equal(0.3f, BlockColor(fadedRenderer).a, 3);
            Assert.Equal(0.5f, BlockColor(fadedRenderer).g, 3);

            // The walls span x −2..2, so with the character at x = 20 they no longer lie between
            // camera and character, and both must be restored.
            character.position = new Vector3(20, 0, 0);
            Run(manager, 0.1f);
            Assert.False(hidden.IsOccluded || faded.IsOccluded);
            Assert.True(hiddenRenderer.enabled);
            Assert.Equal(1f, BlockColor(fadedRenderer).a, 3);

            character.position = Vector3.zero;
            Run(manager, 0.1f);
            Assert.False(hiddenRenderer.enabled);
            occlusion.enabled = false;
            // No frame runs after disabling, so the restore is expected to happen when the
            // component is disabled.
            Assert.True(hiddenRenderer.enabled);
            Assert.Equal(1f, BlockColor(fadedRenderer).a, 3);
        }

        [Fact]
        public void CrosshairShowsOnlyTheCurrentViewsImageSizedByConfigAndScaledByZoom()
        {
            Engine.Fresh();
            var root = Scene();
            var config = Configs();
            var dot = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            var ring = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            // Only Default and Aim get crosshair entries. The view component is expected to show
            // the image for the live view and hide the other.
            config.crosshair.Add(YuCaCameraView.Default, dot);
            config.crosshair.Add(YuCaCameraView.Aim, ring);
            config.crosshairSize.Add(YuCaCameraView.Default, new Vector2(32, 32));
            config.crosshairSize.Add(YuCaCameraView.Aim, new Vector2(16, 16));
            var manager = Rig(root, config);
            var defaultImage = Engine.Child(root, "Dot").AddComponent<UnityEngine.UI.Image>();
            var aimImage = Engine.Child(root, "Ring").AddComponent<UnityEngine.UI.Image>();
            var view = Engine.Child(root, "Crosshair").AddComponent<YuCaCameraCrosshairView>();
            Engine.Set(view, "_cameraManager", manager);
            Engine.Set(view, "_defaultCrosshair", defaultImage);
            Engine.Set(view, "_aimCrosshair", aimImage);
            var character = Character(root, "Hero", Vector3.zero);
            root.SetActive(true);
            manager.SetTrackingTargetParent(character);

            Run(manager, 0.1f);

            Assert.True(defaultImage.gameObject.activeSelf);
            Assert.False(aimImage.gameObject.activeSelf);
            Assert.Same(dot, defaultImage.sprite);
            Assert.Equal(new Vector2(32, 32), defaultImage.rectTransform.sizeDelta);
            Assert.Equal(1f, defaultImage.rectTransform.localScale.x, 3);

            // A negative zoom axis held for 1.5 s changes the zoom, and the Default crosshair's
            // scale is expected to reach 1.25.
            Run(manager, 1.5f, new YuCaCameraIntent { ZoomAxis = -1f });
            Assert.Equal(1.25f, defaultImage.rectTransform.localScale.x, 2);

            manager.CameraSwitchViewAimDefault(true);
            Run(manager, 0.1f);
            Assert.False(defaultImage.gameObject.activeSelf);
            Assert.True(aimImage.gameObject.activeSelf);
            // Aim's image takes Aim's configured 16×16 size, not Default's 32×32.
            Assert.Equal(new Vector2(16, 16), aimImage.rectTransform.sizeDelta);
        }
    }
}

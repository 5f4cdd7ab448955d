/*
 * Checks UI and scene helper components, each on a hierarchy built under a scene root and then
 * stepped a few frames. Rect creates RectTransform children with the given anchors, pivot, size
 * and position, and Near compares vectors within 0.001. The tests cover a layout builder that
 * copies a template, auto-scroll to the selected item and delayed particle restarts. They also
 * cover walls placed on the camera's ground footprint, look-at-camera modes and a list that keeps
 * one child active.
 */
using Solbetor.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WidgetTests
    {
        private static RectTransform Rect(GameObject parent, string name, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, Vector2 size, Vector2 position = default)
        {
            // Adding a RectTransform makes the new child a UI rect, so anchors, pivot and size
            // apply to it.
            var rt = Engine.Child(parent, name).AddComponent<RectTransform>();
            rt.anchorMin = anchorMin;
            rt.anchorMax = anchorMax;
            rt.pivot = pivot;
            rt.sizeDelta = size;
            rt.anchoredPosition = position;
            return rt;
        }

        /// <summary>
        /// Compares by the length of the difference, so small floating-point drift on any axis
        /// passes.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

        [Fact]
        public void LayoutBuilderLaysOutOneBatchOfCopiesOnAwake()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // The template is a sibling of the list, not its child, so the list's children are
            // only the copies; its LayoutElement asks for a height of 40.
            var template = Rect(root, "Item", Vector2.zero, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(100, 10));
            template.gameObject.AddComponent<LayoutElement>().preferredHeight = 40;
            var list = Rect(root, "List", Vector2.zero, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(100, 300));
            var group = list.gameObject.AddComponent<VerticalLayoutGroup>();
            // Without force-expand, each copy keeps its preferred 40 instead of sharing the 300.
            group.childForceExpandHeight = false;
            var builder = list.gameObject.AddComponent<TaltaLorUiLayoutGroupBuilder>();
            Engine.Set(builder, "_children", 3);
            Engine.Set(builder, "_child", template);
            // Both creation flags are on, yet only one batch of three copies is made.
            Engine.Set(builder, "_createOnAwake", true);
            Engine.Set(builder, "_createOnStart", true);
            root.SetActive(true);
            EngineLoop.Step(2);

            Assert.Equal(3, list.childCount);
            for (var i = 0; i < 3; i++)
            {
                var item = (RectTransform)list.GetChild(i);
                Assert.Equal(40f, item.rect.height);
                // The list's pivot is centred, so its top edge is at +150; each 40-tall copy
                // centres 20 below its slot's top, giving 130, then 90, then 50.
                Assert.Equal(130f - 40f * i, item.localPosition.y, 3);
            }
        }

        [Fact]
        public void AutoScrollBringsTheSelectedItemToTheViewportCentre()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            Engine.Child(root, "EventSystem").AddComponent<EventSystem>();
            var scroll = Rect(root, "Scroll", Vector2.zero, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(100, 600));
            var viewport = Rect(scroll.gameObject, "Viewport", Vector2.zero, Vector2.one, new Vector2(0.5f, 0.5f), Vector2.zero);
            // Content is anchored and pivoted at the top, 1100 tall inside a 600-tall viewport,
            // which leaves 500 to scroll.
            var content = Rect(viewport.gameObject, "Content", new Vector2(0, 1), Vector2.one, new Vector2(0.5f, 1), new Vector2(0, 1100));
            RectTransform selected = null;
            for (var i = 0; i < 11; i++)
            {
                // Item i is 100 tall, with its centre 50 + 100·i below the content top.
                var item = Rect(content.gameObject, "Item" + i, new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(0.5f, 0.5f), new Vector2(100, 100), new Vector2(0, -50 - 100 * i));
                if (i == 6) selected = item;
            }

            var scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
            scrollRect.content = content;
            scrollRect.viewport = viewport;
            Engine.Set(scroll.gameObject.AddComponent<TaltaLorAutoScrollSelected>(), "_scrollRect", scrollRect);
            root.SetActive(true);
            EngineLoop.Step(1);
            // Scrolling starts at the top.
            Assert.Equal(1f, scrollRect.verticalNormalizedPosition, 3);

            EventSystem.current.SetSelectedGameObject(selected.gameObject);
            EngineLoop.Step(3);

            // Item 6's centre is 650 below the content top; centring it in the 600-tall viewport
            // moves the content by 650 − 300 = 350, and 1 − 350/500 = 0.3.
            Assert.Equal(0.3f, scrollRect.verticalNormalizedPosition, 3);
            // The item's centre now sits at the viewport's middle height.
            Assert.Equal(0f, viewport.InverseTransformPoint(selected.position).y, 2);
        }

        /// <summary>
        /// Builds a source over a child particle system with the given play delay, then starts the
        /// particles and steps one frame so they are playing when the test begins.
        /// </summary>
        private static (TaltaLorParticleSystemSource Source, ParticleSystem Particles) PlayingParticles(float delay)
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var source = root.AddComponent<TaltaLorParticleSystemSource>();
            var particles = Engine.Child(root, "Fx").AddComponent<ParticleSystem>();
            Engine.Set(source, "_particle", new TaltaLorParticleSourceComposite { source = particles.transform, playDelay = delay });
            root.SetActive(true);
            particles.Play();
            EngineLoop.Step(1);
            return (source, particles);
        }

        [Fact]
        public void ParticleSourceRestartsAfterItsDelayUnlessDestroyedMeanwhile()
        {
            var (source, particles) = PlayingParticles(0.5f);

            // The reset stops the particles at once; the restart waits out the 0.5 s delay, so
            // nothing plays at 0.4 s and the particles play by 0.6 s.
            source.ResetAndPlay();
            Assert.True(particles.isStopped);
            EngineLoop.RunFor(0.4f);
            Assert.False(particles.isPlaying);
            EngineLoop.RunFor(0.2f);
            Assert.True(particles.isPlaying);

            source.ResetAndPlay();
            // Destroying the source before its delay runs out means the pending restart never
            // plays.
            Object.Destroy(source);
            EngineLoop.RunFor(1f);
            Assert.False(particles.isPlaying);
        }

        [Fact]
        public void ANewerRestartWaitsItsOwnDelayAndANoDelayRestartPlaysAtOnce()
        {
            var (source, particles) = PlayingParticles(0.5f);

            source.ResetAndPlay();
            EngineLoop.RunFor(0.3f);
            // The second reset at 0.3 s replaces the first: at 0.7 s, past the first one's 0.5 s
            // mark, nothing plays, and playing starts by 0.9 s, 0.6 s after the second reset.
            source.ResetAndPlay();
            EngineLoop.RunFor(0.4f);
            Assert.False(particles.isPlaying);
            EngineLoop.RunFor(0.2f);
            Assert.True(particles.isPlaying);

            // With a zero delay the restart plays within the call itself, without any frame step.
            source.Particle.playDelay = 0f;
            source.ResetAndPlay();
            Assert.True(particles.isPlaying);
        }

        private static Camera MainCamera(GameObject root, Vector3 position, Quaternion rotation)
        {
            var go = Engine.Child(root, "Camera", position);
            go.tag = "MainCamera";
            go.transform.rotation = rotation;
            return go.AddComponent<Camera>();
        }

        private static (TaltaLorCameraRectOnSurface Rect, Camera Camera) CameraWalls()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // Pitch 90 points the camera straight down from height 10, and a 90-degree vertical
            // field of view reaches 10 × tan 45° = 10 to either side on the ground.
            var camera = MainCamera(root, new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
            camera.fieldOfView = 90;
            var surface = Engine.Child(root, "Ground");
            var rect = Engine.Child(root, "Rect").AddComponent<TaltaLorCameraRectOnSurface>();
            Engine.Set(rect, "_surface", surface.transform);
            var walls = Engine.Child(root, "Walls").AddComponent<TaltaLorCameraRectCollider>();
            Engine.Set(walls, "_cameraRect", rect);
            root.SetActive(true);
            EngineLoop.Step(2);
            return (rect, camera);
        }

        private static float WallDistance(Vector3 direction)
        {
            // Casts from (0,1,0) over 100 units and fails the test if nothing is hit.
            Assert.True(Physics.Raycast(new Ray(Vector3.up, direction), out var hit, 100f));
            return hit.distance;
        }

        [Fact]
        public void CameraRectWallsStandOnTheFootprintEdgesAndOffsetsPushThemOutward()
        {
            var (rect, _) = CameraWalls();
            // The horizontal half extent is the vertical 10 scaled by the screen aspect ratio.
            var halfWidth = 10f * Screen.width / Screen.height;

            Assert.True(rect.IsValid);
            // Looking down at pitch 90, the camera's up is +z, so the top edge lies at z = 10 and
            // the bottom edge at z = -10.
            Near(new Vector3(-halfWidth, 0, -10), rect.BottomLeft);
            Near(new Vector3(halfWidth, 0, -10), rect.BottomRight);
            Near(new Vector3(halfWidth, 0, 10), rect.TopRight);
            Near(new Vector3(-halfWidth, 0, 10), rect.TopLeft);
            // Each ray stops 0.25 short of its wall line; the forward wall stands 3 beyond the top
            // edge at z = 10, while the back and right walls stand on their edges.
            Assert.Equal(13f - 0.25f, WallDistance(Vector3.forward), 3);
            Assert.Equal(10f - 0.25f, WallDistance(Vector3.back), 3);
            Assert.Equal(halfWidth - 0.25f, WallDistance(Vector3.right), 3);
        }

        [Fact]
        public void WhenTheCameraLooksAboveTheHorizonTheRectTurnsInvalidAndTheWallsStay()
        {
            var (rect, camera) = CameraWalls();

            // Pitch -10 looks above the horizon, so the view no longer meets the ground.
            camera.transform.rotation = Quaternion.Euler(-10, 0, 0);
            EngineLoop.Step(2);

            Assert.False(rect.IsValid);
            // The walls keep the positions from the last valid rect.
            Assert.Equal(13f - 0.25f, WallDistance(Vector3.forward), 3);
        }

        [Fact]
        public void LookAtCameraTurnsByModeAndManualLeavesTheRotation()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // The camera sits at (0,10,10) looking along +z, and each turner starts with a
            // 45-degree yaw.
            MainCamera(root, new Vector3(0, 10, 10), Quaternion.identity);
            Transform Turner(TaltaLorCameraModeEnum mode)
            {
                var go = Engine.Child(root, mode.ToString());
                go.transform.rotation = Quaternion.Euler(0, 45, 0);
                Engine.Set(go.AddComponent<TaltaLorLookAtCamera>(), "mode", mode);
                return go.transform;
            }

            var lookAt = Turner(TaltaLorCameraModeEnum.LookAt);
            var inverted = Turner(TaltaLorCameraModeEnum.LookAtInverted);
            var upright = Turner(TaltaLorCameraModeEnum.LookAtIgnoreAxisY);
            var along = Turner(TaltaLorCameraModeEnum.CameraForwardInverted);
            var manual = Turner(TaltaLorCameraModeEnum.Manual);
            root.SetActive(true);
            EngineLoop.Step(1);

            // Direction from the origin up to the camera at (0,10,10).
            var toCamera = new Vector3(0, 1, 1).normalized;
            Near(toCamera, lookAt.forward);
            Near(-toCamera, inverted.forward);
            // Ignoring Y flattens that direction to +z.
            Near(Vector3.forward, upright.forward);
            // The camera's own forward is +z, so inverting it gives -z.
            Near(Vector3.back, along.forward);
            // Manual leaves the starting 45-degree yaw unchanged.
            Near(Quaternion.Euler(0, 45, 0) * Vector3.forward, manual.forward);
        }

        [Fact]
        public void TransformMultipleKeepsExactlyOneChildActiveAndWraps()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var items = new[] { Engine.Child(root, "A").transform, Engine.Child(root, "B").transform, Engine.Child(root, "C").transform };
            var multiple = root.AddComponent<TaltaLorTransformMultiple>();
            Engine.Set(multiple, "_list", items);
            root.SetActive(true);

            string Active() => string.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(items, t => t.gameObject.activeSelf), t => t.name));
            // Only the first item is active after activation.
            Assert.Equal("A", Active());
            multiple.Next();
            Assert.Equal("B", Active());
            multiple.Next();
            // Two more steps from B pass C and wrap around to A.
            multiple.Next();
            Assert.Equal("A", Active());
            // Stepping back from A wraps around to the last item.
            multiple.Prev();
            Assert.Equal("C", Active());
            Assert.Same(items[2], multiple.Current);
        }
    }
}

/*
 * Drives timeline clips and the warmup runner through the engine loop. A helper builds a
 * fixed-length timeline holding one clip, and the director binds the clip's exposed references by
 * name. The tests then step time to check the clip's effect before, inside and after its span. The
 * warmup tests give TaltaLorWarmupMono a config of tasks and record every progress report with a
 * snapshot of what the tasks have done so far.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TimelineWarmupTests
    {
        /// <summary>
        /// Counts Awake and OnDestroy across all instances; the counts are static, so the warmup
        /// test zeroes them first.
        /// </summary>
        public sealed class Probe : MonoBehaviour
        {
            public static int Created, Destroyed;
            private void Awake() => Created++;
            private void OnDestroy() => Destroyed++;
        }

        private sealed class Recorder : ITaltaLorWarmupProgress
        {
            /// <summary>
            /// Each report stores the progress value beside the number of probes created and
            /// whether the clip's audio is loaded at that moment, which ties every report to the
            /// task that had run.
            /// </summary>
            public readonly List<(float Value, int Created, bool ClipLoaded)> Reports = new();
            public AudioClip Clip;

            public void Progress(float value) =>
                Reports.Add((value, Probe.Created, Clip != null && Clip.loadState == AudioDataLoadState.Loaded));
        }

        /// <summary>
        /// Builds a fixed-length timeline with one clip of T on a playable track, placed at start
        /// for duration, and puts the director on a fresh scene root; the clip is returned so tests
        /// can set easing and exposed references on its asset.
        /// </summary>
        private static (GameObject Root, PlayableDirector Director, TimelineClip Clip) Timeline<T>(double length, double start, double duration)
            where T : PlayableAsset
        {
            var root = Engine.SceneRoot();
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            timeline.durationMode = TimelineAsset.DurationMode.FixedLength;
            timeline.fixedDuration = length;
            var clip = timeline.CreateTrack<PlayableTrack>().CreateClip<T>();
            clip.start = start;
            clip.duration = duration;
            var director = root.AddComponent<PlayableDirector>();
            director.playableAsset = timeline;
            return (root, director, clip);
        }

        [Fact]
        public void BlackScreenClipShowsTheScreenWhilePlayingWithTheClipWeightAsAlpha()
        {
            Engine.Fresh();
            var (root, director, clip) = Timeline<TaltaLorBlackScreenPlayableAsset>(4, 1, 2);
            clip.easeInDuration = 0.5;
            clip.easeOutDuration = 0.5;
            // The clip resolves its screen by the name Screen, which the director binds below.
            Engine.Set(clip.asset, "blackScreenRef", new ExposedReference<TaltaLorBlackScreenUi> { exposedName = "Screen" });
            var screenGo = Engine.Child(root, "BlackScreen");
            var image = screenGo.AddComponent<Image>();
            var screen = screenGo.AddComponent<TaltaLorBlackScreenUi>();
            Engine.Set(screen, "_image", image);
            // The screen starts inactive, so only the clip turns it on.
            screenGo.SetActive(false);
            director.SetReferenceValue("Screen", screen);
            root.SetActive(true);

            // With a 4 s timeline and the clip spanning 1 to 3 s, the first checkpoint at about
            // 0.5 s falls before the clip.
            EngineLoop.Step();
            EngineLoop.RunFor(0.5f);
            Assert.False(screenGo.activeSelf);

            // At about 1.25 s the clip is halfway through its 0.5 s ease-in, so its weight, and
            // the image alpha, is 0.5 on a black colour.
            EngineLoop.RunFor(0.75f);
            Assert.True(screenGo.activeSelf);
            Assert.Equal(0.5f, image.color.a, 3);
            Assert.True(Color.black == new Color(image.color.r, image.color.g, image.color.b));

            // At about 2 s the clip is past its ease-in and before its ease-out, at full weight.
            EngineLoop.RunFor(0.75f);
            Assert.Equal(1f, image.color.a, 3);

            // At about 2.75 s it is halfway through the ease-out, which runs from 2.5 s to 3 s.
            EngineLoop.RunFor(0.75f);
            Assert.Equal(0.5f, image.color.a, 3);

            // At about 3.25 s the clip has ended and the screen is off again.
            EngineLoop.RunFor(0.5f);
            Assert.False(screenGo.activeSelf);
        }

        [Fact]
        public void TranslateClipMovesItsTargetFromTheStartMarkerToTheEndMarker()
        {
            Engine.Fresh();
            var (root, director, clip) = Timeline<TaltaLorTranslatePlayableAsset>(4, 1, 2);
            var target = Engine.Child(root, "Target");
            var from = Engine.Child(root, "From", new Vector3(1, 0, 0));
            var to = Engine.Child(root, "To", new Vector3(5, 0, 2));
            // The target starts hidden; the clip shows it only while playing.
            target.SetActive(false);
            Engine.Set(clip.asset, "targetRef", new ExposedReference<Transform> { exposedName = "Target" });
            Engine.Set(clip.asset, "startPosRef", new ExposedReference<Transform> { exposedName = "From" });
            Engine.Set(clip.asset, "endPosRef", new ExposedReference<Transform> { exposedName = "To" });
            director.SetReferenceValue("Target", target.transform);
            director.SetReferenceValue("From", from.transform);
            director.SetReferenceValue("To", to.transform);
            root.SetActive(true);

            EngineLoop.Step();
            // At about 1.5 s the clip is a quarter through: (1,0,0) + 0.25 × (4,0,2) = (2,0,0.5).
            EngineLoop.RunFor(1.5f);
            Assert.True(target.activeSelf);
            Assert.True(new Vector3(2, 0, 0.5f) == target.transform.position);

            // At about 2.5 s it is three quarters through: (1,0,0) + 0.75 × (4,0,2) = (4,0,1.5).
            EngineLoop.RunFor(1f);
            Assert.True(new Vector3(4, 0, 1.5f) == target.transform.position);

            // After the clip ends at 3 s the target is hidden again.
            EngineLoop.RunFor(1f);
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void BlackScreenAndTranslateClipsWhoseScreenAndTargetAreUnboundPlayThroughWithoutErrors()
        {
            Engine.Fresh();
            var (root, director, clip) = Timeline<TaltaLorBlackScreenPlayableAsset>(4, 1, 2);
            // The director never binds Screen or Target, only From and To, so both clips play with
            // a missing reference.
            Engine.Set(clip.asset, "blackScreenRef", new ExposedReference<TaltaLorBlackScreenUi> { exposedName = "Screen" });
            var translate = ((TimelineAsset)director.playableAsset).CreateTrack<PlayableTrack>().CreateClip<TaltaLorTranslatePlayableAsset>();
            translate.start = 1;
            translate.duration = 2;
            Engine.Set(translate.asset, "targetRef", new ExposedReference<Transform> { exposedName = "Target" });
            Engine.Set(translate.asset, "startPosRef", new ExposedReference<Transform> { exposedName = "From" });
            Engine.Set(translate.asset, "endPosRef", new ExposedReference<Transform> { exposedName = "To" });
            director.SetReferenceValue("From", Engine.Child(root, "From", new Vector3(1, 0, 0)).transform);
            director.SetReferenceValue("To", Engine.Child(root, "To", new Vector3(5, 0, 2)).transform);
            root.SetActive(true);

            // Runs past the whole 4 s timeline while collecting any logged errors.
            var errors = Engine.Errors(() => EngineLoop.RunFor(4.5f));

            Assert.Equal("", errors);
        }

        [Fact]
        public void WarmupRunsItsTasksInOrderReportingProgressUpToOne()
        {
            Engine.Fresh();
            Probe.Created = Probe.Destroyed = 0;
            // The prefab is inactive, and its probe counts each pooled copy.
            var prefab = Engine.Inactive(new GameObject("Bullet"));
            prefab.AddComponent<Probe>();
            var pools = ScriptableObject.CreateInstance<TaltaLorPoolWarmupTask>();
            pools.pools.Add(new TaltaLorPoolWarmupTask.PoolInfo { prefab = prefab, count = 2 });
            // 4410 samples at 44100 Hz make a 0.1 s mono clip; its data is unloaded first so the
            // audio task has something to load.
            var clip = AudioClip.Create("Shot", 4410, 1, 44100, false);
            clip.UnloadAudioData();
            var sounds = ScriptableObject.CreateInstance<TaltaLorAudioWarmupTask>();
            sounds.clips.Add(clip);
            var config = ScriptableObject.CreateInstance<TaltaLorWarmupConfig>();
            config.tasks.Add(pools);
            config.tasks.Add(sounds);
            var root = Engine.SceneRoot();
            var mono = root.AddComponent<TaltaLorWarmupMono>();
            Engine.Set(mono, "_warmupConfig", config);
            root.SetActive(true);
            var recorder = new Recorder { Clip = clip };

            var warmup = mono.WarmupAsync(recorder);
            EngineLoop.RunFor(0.5f);

            Assert.True(warmup.GetAwaiter().IsCompleted);
            // Three units of work, two pooled copies and one clip, give 1/3, 2/3 and 1, and one
            // closing report of 1 follows.
            Assert.Equal(new[] { 1 / 3f, 2 / 3f, 1f, 1f }, recorder.Reports.ConvertAll(r => r.Value));
            // The probe count rises to 1 and then 2 with the first two reports and then holds, so
            // pooling runs before audio, in config order.
            Assert.Equal(new[] { 1, 2, 2, 2 }, recorder.Reports.ConvertAll(r => r.Created));
            // The clip is loaded only from the third report on, once the audio task has finished.
            Assert.Equal(new[] { false, false, true, true }, recorder.Reports.ConvertAll(r => r.ClipLoaded));
            // Both pooled copies are destroyed again and no clone remains in the scene.
            Assert.Equal(2, Probe.Destroyed);
            Assert.Null(GameObject.Find("Bullet(Clone)"));
        }

        [Fact]
        public void WarmupWithAnEmptyConfigReportsOneAtOnce()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var mono = root.AddComponent<TaltaLorWarmupMono>();
            Engine.Set(mono, "_warmupConfig", ScriptableObject.CreateInstance<TaltaLorWarmupConfig>());
            root.SetActive(true);
            var recorder = new Recorder();

            var warmup = mono.WarmupAsync(recorder);

            // With no tasks the warmup completes without any engine step and reports a single 1.
            Assert.True(warmup.GetAwaiter().IsCompleted);
            Assert.Equal(new[] { 1f }, recorder.Reports.ConvertAll(r => r.Value));
        }
    }
}

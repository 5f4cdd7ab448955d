using System;
using System.Collections.Generic;
using System.Reflection;
using Modules.Cutscene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own scene through Scene(), so two calls give two independent cutscenes,
    /// each with its own door.
    /// </summary>
    public class CutsceneTests
    {
        /// <summary>A scene as it loads: a 2 s timeline (wrap None) with marker "door" at 1 s, a cutscene whose reaction
        /// "door" hides the door, a listener and a director; the cutscene is copied by the serializer, as a loaded scene
        /// is, so the reaction's id is built.</summary>
        private static (Cutscene Cutscene, GameObject Door, CutsceneListener Listener, CutsceneDirector Director) Scene()
        {
            var prefab = Engine.SceneRoot();
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            timeline.durationMode = TimelineAsset.DurationMode.FixedLength;
            timeline.fixedDuration = 2;
            var marker = ScriptableObject.CreateInstance<CutsceneMarker>();
            marker.time = 1;
            // The marker id must equal the reaction name "door" set below, or the marker reaches
            // no reaction and the door never hides.
            Engine.Set(marker, "<id>k__BackingField", new PropertyName("door"));
            Engine.Set(timeline.CreateTrack<PlayableTrack>(), "m_Markers", new List<ScriptableObject> { marker });
            var director = prefab.AddComponent<PlayableDirector>();
            // With play-on-awake off, the timeline starts only through CutsceneDirector.Play, not
            // when the copy is activated.
            Engine.Set(director, "m_PlayOnAwake", false);
            // Wrap None lets the director stop at the 2 s end instead of holding or looping, which
            // is what raises OnStopped and the finish event.
            director.extrapolationMode = DirectorWrapMode.None;
            director.playableAsset = timeline;
            var door = Engine.Child(prefab, "Door");
            var cutscene = prefab.AddComponent<Cutscene>();
            Engine.Set(cutscene, "_director", director);
            var hide = new CutsceneAction_SetActiveGameObject();
            Engine.Set(hide, "_gameObject", door);
            Engine.Set(hide, "_isActive", false);
            // Reaction is a non-public nested type, so it is created and filled by reflection and
            // stored in an array of its own type.
            var reactionType = typeof(Cutscene).GetNestedType("Reaction", BindingFlags.NonPublic);
            var reaction = Activator.CreateInstance(reactionType, true);
            Engine.Set(reaction, "name", "door");
            Engine.Set(reaction, "actionList", new ICutsceneAction[] { hide });
            var reactions = Array.CreateInstance(reactionType, 1);
            reactions.SetValue(reaction, 0);
            Engine.Set(cutscene, "_reactions", reactions);
            var listener = prefab.AddComponent<CutsceneListener>();
            Engine.Set(listener, "cutscene", cutscene);

            // The test drives the copy, not the prefab, so the serializer builds the reaction's id
            // the way a loaded scene does.
            var root = UnityEngine.Object.Instantiate(prefab);
            var rootDirector = new GameObject("Director").AddComponent<CutsceneDirector>();
            // The root is activated only after the CutsceneDirector exists.
            root.SetActive(true);
            return (root.GetComponent<Cutscene>(), root.transform.Find("Door").gameObject, root.GetComponent<CutsceneListener>(), rootDirector);
        }

        private static UnityEvent FinishEvent(CutsceneListener listener) =>
            (UnityEvent)Engine.Get(listener, "finishEvent");

        [Fact]
        public void DirectorPlaysTheCutsceneThroughItsMarkerReactionToTheEnd()
        {
            Engine.Fresh();
            var (cutscene, door, listener, director) = Scene();
            var events = new List<string>();
            var stopped = new List<ICutscene>();
            var finished = 0;
            cutscene.OnEvent += events.Add;
            director.OnStopped += stopped.Add;
            FinishEvent(listener).AddListener(() => finished++);

            director.Play(cutscene);
            // Timing: 0.9 s is just before the 1 s marker, 0.9 + 0.2 = 1.1 s is just past it, and
            // + 1 = 2.1 s is past the 2 s end.
            EngineLoop.RunFor(0.9f);
            Assert.True(door.activeSelf);
            Assert.Empty(events);

            EngineLoop.RunFor(0.2f);
            Assert.False(door.activeSelf);
            Assert.Equal(new[] { "door" }, events);
            Assert.Same(cutscene, director.CurrentCutscene);
            Assert.Empty(stopped);

            EngineLoop.RunFor(1f);
            Assert.Equal(new ICutscene[] { cutscene }, stopped);
            Assert.Null(director.CurrentCutscene);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void SecondPlayIsIgnoredAndStopRaisesOnStoppedOnceWithoutThePlayCallback()
        {
            Engine.Fresh();
            var (first, _, _, director) = Scene();
            var (second, _, _, _) = Scene();
            var stopped = new List<ICutscene>();
            var secondPlays = 0;
            director.OnStopped += stopped.Add;
            second.OnPlay += _ => secondPlays++;

            director.Play(first);
            EngineLoop.RunFor(0.5f);
            // A Play while another cutscene is current is ignored: the current one stays and the
            // second never raises OnPlay.
            director.Play(second);
            Assert.Same(first, director.CurrentCutscene);
            Assert.Equal(0, secondPlays);

            director.Stop();
            EngineLoop.RunFor(2f);
            Assert.Equal(new ICutscene[] { first }, stopped);
            Assert.Null(director.CurrentCutscene);

            var callbacks = 0;
            // A callback handed to Play is not invoked when the cutscene is ended by Stop rather
            // than by reaching its end.
            first.Play(() => callbacks++);
            first.Stop();
            EngineLoop.RunFor(2f);
            Assert.Equal(0, callbacks);
        }
    }
}

// The stand-in engine's own player loop (not a Unity API): runs the [RuntimeInitializeOnLoadMethod] methods,
// loads scenes and steps frames for the Player and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<(Object Target, float Time)> Destroys = new();
        private static float _fixedAccumulator;

        /// <summary>Unscaled length of one frame, in seconds.</summary>
        public static float FrameTime { get; set; } = 1f / 60f;

        /// <summary>Unity's start: the initialize methods in their order around loading the first scene.</summary>
        public static void Boot(string firstScene, params Assembly[] assemblies)
        {
            var methods = assemblies
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (Method: m, Attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.Attribute != null)
                .ToList();
            RunInitializeMethods(methods, RuntimeInitializeLoadType.SubsystemRegistration);
            RunInitializeMethods(methods, RuntimeInitializeLoadType.AfterAssembliesLoaded);
            RunInitializeMethods(methods, RuntimeInitializeLoadType.BeforeSplashScreen);
            RunInitializeMethods(methods, RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(firstScene);
            RunInitializeMethods(methods, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        /// <summary>Runs the found [RuntimeInitializeOnLoadMethod] methods of this load type.</summary>
        private static void RunInitializeMethods(List<(MethodInfo Method, RuntimeInitializeOnLoadMethodAttribute Attribute)> methods,
            RuntimeInitializeLoadType loadType)
        {
            foreach (var (m, attribute) in methods)
            {
                if (attribute.loadType != loadType) continue;
                try
                {
                    m.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        /// <summary>Runs whole frames.</summary>
        public static void Step(int frames = 1)
        {
            for (var i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>Runs frames until this much unscaled time has passed.</summary>
        public static void RunFor(float seconds) => Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.0001f)));

        /// <summary>The host sends the application to the background (true) or back (false): OnApplicationPause to the active behaviours.</summary>
        public static void ApplicationPause(bool paused) => Lifecycle.Broadcast("OnApplicationPause", paused);

        /// <summary>Destroys every object and clears time, scenes, coroutines and pending tasks.</summary>
        public static void Reset()
        {
            Lifecycle.Reset();
            Coroutines.Reset();
            UniTaskLoop.Reset();
            DG.Tweening.DOTween.Reset();
            Destroys.Clear();
            _fixedAccumulator = 0f;
            Time.Reset();
            SceneManager.Reset();
            Application.Reset();
            PhysicsWorld.Reset();
            Screen.ResetState();
            Cursor.ResetState();
            Animator.ResetAll();
            Playables.PlayableGraph.ResetAll();
            InputSystem.InputSystem.ResetState();
        }

        internal static void ScheduleDestroy(Object target, float delay) => Destroys.Add((target, Time.time + delay));

        private static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts exactly FrameTime of unscaled time, however long it really took,
            // unlike Unity, which measures the real time between frames.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;
            InputSystem.InputSystem.Update();
            UniTaskLoop.Run(PlayerLoopTiming.Initialization);
            Lifecycle.RunStarts();

            _fixedAccumulator += Time.deltaTime;
            var frameDelta = Time.deltaTime;
            // Fixed steps run until the accumulator is drained, with no per-frame limit, whereas
            // Unity caps the time a frame can feed to fixed steps at Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && _fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                // Only deltaTime switches to the fixed step here. Time.time keeps the frame's
                // value during FixedUpdate, whereas Unity returns Time.fixedTime there.
                Time.deltaTime = Time.fixedDeltaTime;
                Lifecycle.Broadcast("FixedUpdate");
                Animator.FixedUpdateAll(Time.deltaTime);
                PhysicsWorld.Step();
                Coroutines.Resume(Coroutines.Phase.Fixed);
                UniTaskLoop.Run(PlayerLoopTiming.FixedUpdate);
            }

            Time.deltaTime = frameDelta;
            Lifecycle.RunStarts();
            Lifecycle.Broadcast("Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            UniTaskLoop.Run(PlayerLoopTiming.Update);
            DG.Tweening.DOTween.Update();
            Playables.PlayableGraph.UpdateAll(Time.deltaTime, Time.unscaledDeltaTime);
            Animator.UpdateAll(Time.deltaTime);
            Lifecycle.Broadcast("LateUpdate");
            Unity.Cinemachine.CinemachinePlacement.Run();
            UniTaskLoop.Run(PlayerLoopTiming.LateUpdate);
            GUIDevice.Pass();
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            UniTaskLoop.Run(PlayerLoopTiming.PostLateUpdate);
            SceneManager.CompletePendingLoads();
            foreach (var d in Destroys.ToArray())
            {
                if (d.Time > Time.time) continue;
                Destroys.Remove(d);
                Lifecycle.DestroyNow(d.Target);
            }
        }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1,
        AfterAssembliesLoaded = 2,
        BeforeSplashScreen = 3,
        SubsystemRegistration = 4
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Scripting.PreserveAttribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;
        public RuntimeInitializeLoadType loadType { get; } = RuntimeInitializeLoadType.AfterSceneLoad;
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute { }
}

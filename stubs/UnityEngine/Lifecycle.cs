// Stand-in engine internals: Unity's messages found by reflection, activation, enable state and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> Behaviours = new();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new();

        internal sealed class Snapshot
        {
            public Scene Scene;
            public readonly List<(GameObject Go, bool Active)> States = new();
        }

        internal static MethodInfo Find(Type type, string name, int parameters = 0)
        {
            if (Methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }

            Methods[(type, name, parameters)] = found;
            return found;
        }

        internal static object Send(Object target, string name) => Invoke(target, Find(target.GetType(), name), null);

        internal static object Send(Object target, string name, object arg) => Invoke(target, Find(target.GetType(), name, 1), new[] { arg });

        private static object Invoke(Object target, MethodInfo method, object[] args)
        {
            if (method == null) return null;
            try
            {
                var result = method.Invoke(target, args);
                // Any message that returns an IEnumerator is started as a coroutine, Awake and
                // Update included, while Unity allows this only for Start and some event messages
                // and reports an error for the others.
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        internal static Snapshot SnapshotActive(GameObject go)
        {
            var s = new Snapshot { Scene = go.scene };
            var all = new List<GameObject>();
            Gather(go.transform, all);
            foreach (var g in all)
                s.States.Add((g, g.activeInHierarchy));
            return s;
        }

        internal static void ApplyActivation(Snapshot s)
        {
            foreach (var (go, was) in s.States)
            {
                if (!go) continue;
                var now = go.activeInHierarchy;
                if (!was && now) Activate(go);
                else if (was && !now) Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
                if (c is MonoBehaviour mb && mb && go.activeInHierarchy)
                    AwakeAndEnable(mb);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
                if (c is MonoBehaviour mb && mb)
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Send(mb, "Awake");
                if (!mb) return;
            }

            if (mb.enabled && !mb.EnableSent && mb.gameObject.activeInHierarchy)
            {
                mb.EnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.EnableSent) return;
            mb.EnableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void OnAdded(Component c)
        {
            if (c is not MonoBehaviour mb) return;
            Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy)
                AwakeAndEnable(mb);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || !mb.gameObject || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void RunStarts()
        {
            bool again;
            do
            {
                again = false;
                foreach (var mb in Behaviours.ToArray())
                {
                    if (!mb || mb.Started || !mb.Awoken || !mb.isActiveAndEnabled) continue;
                    mb.Started = true;
                    again = true;
                    Send(mb, "Start");
                }
            } while (again);
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in Behaviours.ToArray())
                if (mb && mb.Started && mb.isActiveAndEnabled)
                    Send(mb, message);
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (var mb in Behaviours.ToArray())
                if (mb && mb.isActiveAndEnabled)
                    Send(mb, message, arg);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    Gather(go.transform, all);
                    foreach (var g in all)
                        foreach (var c in g.Components.ToArray())
                            if (c is MonoBehaviour mb) Disable(mb);
                    foreach (var g in all)
                        foreach (var c in g.Components.ToArray())
                            Finish(c);
                    go.transform.parent?.Children.Remove(go.transform);
                    foreach (var g in all)
                    {
                        g.IsDestroyed = true;
                        GameObject.All.Remove(g);
                    }

                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed.", t);
                    break;
                // A component that another component requires is removed anyway, while Unity
                // refuses to remove it and logs an error.
                case Component c:
                    if (c is MonoBehaviour m) Disable(m);
                    Finish(c);
                    c.gameObject.Components.Remove(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so.IsDestroyed = true;
                    ScriptableObject.All.Remove(so);
                    break;
                default:
                    obj.IsDestroyed = true;
                    break;
            }
        }

        private static void Gather(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var c in t.Children)
                Gather(c, into);
        }

        private static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (mb.Awoken) Send(mb, "OnDestroy");
                mb.DestroySource?.Cancel();
                Behaviours.Remove(mb);
            }

            c.IsDestroyed = true;
        }

        internal static void Reset()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            foreach (var so in ScriptableObject.All.ToArray())
                DestroyNow(so);
            GameObject.All.Clear();
            Behaviours.Clear();
        }
    }
}

// Stand-in for UnityEngine.Object: identity, name, destroy state, Instantiate/Destroy and the Find family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = --_nextId;
        internal bool IsDestroyed;

        private string _name = "";

        public string name
        {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : _name;
            set
            {
                if (this is Component c && c.gameObject != null) c.gameObject.name = value;
                else _name = value;
            }
        }

        public int GetInstanceID() => _instanceId;
        public EntityId GetEntityId() => new EntityId(_instanceId);

        public override int GetHashCode() => _instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            var an = IsNull(a);
            var bn = IsNull(b);
            if (an || bn) return an && bn;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, true, position, rotation);

        public static Object Instantiate(Object original, SceneManagement.Scene scene)
        {
            var copy = Cloner.Clone(original, null, false, null, null);
            (copy as GameObject)?.MoveToScene(scene);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        public static T FindAnyObjectByType<T>(FindObjectsInactive inactive) where T : Object => Find<T>(inactive == FindObjectsInactive.Include).FirstOrDefault();
        /// <summary>
        /// Unity returns the first object ordered by instance ID; this stub returns whichever Find
        /// yields first, with GameObjects and their components ahead of ScriptableObjects.
        /// </summary>
        public static T FindFirstObjectByType<T>() where T : Object => Find<T>(false).FirstOrDefault();
        public static T[] FindObjectsByType<T>(FindObjectsInactive inactive, FindObjectsSortMode sortMode) where T : Object =>
            Find<T>(inactive == FindObjectsInactive.Include).ToArray();

        private static IEnumerable<T> Find<T>(bool includeInactive) where T : Object => Find(typeof(T), includeInactive).Cast<T>();

        private static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.Components.ToArray())
                    if (c && type.IsInstanceOfType(c)) yield return c;
            }

            foreach (var so in ScriptableObject.All.ToArray())
                if (so && type.IsInstanceOfType(so)) yield return so;
        }
    }

    public enum FindObjectsInactive
    {
        Exclude,
        Include
    }

    public enum FindObjectsSortMode
    {
        /// <summary>
        /// Unity also offers InstanceID; this stub has only None, and FindObjectsByType ignores the
        /// mode it is given.
        /// </summary>
        None
    }
}

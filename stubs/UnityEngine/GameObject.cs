// Stand-in for UnityEngine.GameObject: components, activation, layer, tag, scene and the Find family.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new();
        internal readonly List<Component> Components = new();
        private bool _activeSelf = true;
        private Scene _scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _scene = SceneManager.GetActiveScene();
            All.Add(this);
            var t = new Transform();
            t.Attach(this);
            Components.Add(t);
            transform = t;
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform { get; private set; }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set here, while Unity throws a UnityException for a tag that is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => transform.parent != null ? transform.root.gameObject._scene : _scene;

        internal void MoveToScene(Scene target)
        {
            _scene = target;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = Lifecycle.SnapshotActive(this);
            _activeSelf = value;
            Lifecycle.ApplyActivation(before);
        }

        internal void SetActiveSilently(bool value) => _activeSelf = value;

        internal void AddPrepared(Component c)
        {
            c.Attach(this);
            Components.Add(c);
            if (c is MonoBehaviour mb) Lifecycle.Behaviours.Add(mb);
        }

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return transform as RectTransform ?? ReplaceTransform();
            var c = (Component)Activator.CreateInstance(componentType, true);
            SerializedDefaults.Fill(c);
            c.Attach(this);
            Components.Add(c);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            Lifecycle.OnAdded(c);
            return c;
        }

        private RectTransform ReplaceTransform()
        {
            var rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            SerializedDefaults.Fill(rt);
            rt.Attach(this);
            rt.TakeOver(transform);
            Components[Components.IndexOf(transform)] = rt;
            transform = rt;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
                if (c && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && !o);
        }

        public T[] GetComponents<T>() => Components.Where(c => c && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Hierarchy(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        private IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.Children.ToArray())
                foreach (var g in child.gameObject.Hierarchy(includeInactive))
                    yield return g;
        }

        private IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    yield return t.gameObject;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var root in All.Where(g => g && g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    if (t && t.gameObject.activeInHierarchy) return t.gameObject;
                }

                return null;
            }

            return All.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
        }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws a UnityException
        /// for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
    }
}

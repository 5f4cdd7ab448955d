// Stand-in for UnityEngine.SceneManagement: named scenes; loading one destroys what DontDestroyOnLoad does not keep.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal int Handle;

        public string name => SceneManager.NameOf(Handle);
        public bool isLoaded => Handle != 0 && SceneManager.IsLoaded(Handle);
        public bool IsValid() => Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return GameObject.All.Where(g => g && g.transform.parent == null && g.scene == self).ToArray();
        }

        public bool Equals(Scene other) => Handle == other.Handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => Handle;
        public static bool operator ==(Scene a, Scene b) => a.Handle == b.Handle;
        public static bool operator !=(Scene a, Scene b) => a.Handle != b.Handle;
    }

    /// <summary>
    /// Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, string> Names = new();
        private static readonly List<int> Loaded = new();
        private static readonly List<(string Name, AsyncOperation Op)> Pending = new();
        private static int _nextHandle = 1;
        private static Scene _active;
        private static Scene _dontDestroy;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static Scene DontDestroyOnLoadScene => _dontDestroy.IsValid() ? _dontDestroy : _dontDestroy = Create("DontDestroyOnLoad");

        internal static string NameOf(int handle) => Names.TryGetValue(handle, out var n) ? n : "";
        internal static bool IsLoaded(int handle) => Loaded.Contains(handle) || handle == _dontDestroy.Handle;

        public static Scene GetActiveScene()
        {
            if (!_active.IsValid())
            {
                _active = Create("");
                Loaded.Add(_active.Handle);
            }

            return _active;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// The load happens at once, and any name is accepted; Unity finishes a load in the next
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var handle in Loaded.ToArray())
                {
                    var old = new Scene { Handle = handle };
                    foreach (var root in old.GetRootGameObjects())
                        Lifecycle.DestroyNow(root);
                    Loaded.Remove(handle);
                }
            }

            var scene = Create(sceneName);
            Loaded.Add(scene.Handle);
            if (mode == LoadSceneMode.Single || !_active.IsValid())
                _active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// The mode is ignored here, so the load is always Single, unlike Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Pending.Add((sceneName, op));
            return op;
        }

        internal static void CompletePendingLoads()
        {
            foreach (var p in Pending.ToArray())
            {
                if (!p.Op.allowSceneActivation) continue;
                Pending.Remove(p);
                LoadScene(p.Name);
                p.Op.Complete();
            }
        }

        private static Scene Create(string sceneName)
        {
            var scene = new Scene { Handle = _nextHandle++ };
            Names[scene.Handle] = sceneName;
            return scene;
        }

        internal static void Reset()
        {
            Names.Clear();
            Loaded.Clear();
            Pending.Clear();
            _active = default;
            _dontDestroy = default;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            isDone = true;
        }
    }
}

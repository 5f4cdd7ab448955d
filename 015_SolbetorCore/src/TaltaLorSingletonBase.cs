using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Common part of the scene and the persistent singletons. The first instance that wakes up
    /// registers; another one is discarded in its Awake, and the hooks (AwakeOnce, StartOnce,
    /// OnDestroySafe) run only for the registered instance.
    /// </summary>
    public abstract class TaltaLorSingletonBase<T> : TaltaLorMonoBehaviour where T : TaltaLorSingletonBase<T>
    {
        private static T _instance;

        private bool _isRegistered;

        /// <summary>
        /// Valid also in other objects' Awake: while no instance has registered yet, the loaded
        /// scenes are searched, inactive objects included. Null when none exists.
        /// </summary>
        public static T Instance
        {
            get
            {
                // Unity's null test also treats a destroyed instance as missing.
                if (_instance == null)
                {
                    _instance = FindAnyObjectByType<T>(FindObjectsInactive.Include);
                }

                return _instance;
            }
        }

        /// <summary>
        /// True for the persistent flavour, which keeps its root object across scene loads.
        /// </summary>
        private protected abstract bool KeepAcrossScenes { get; }

        protected virtual void Awake()
        {
            if (IsDuplicate())
            {
                DiscardDuplicate();
                return;
            }

            _instance = (T)this;
            _isRegistered = true;

            if (KeepAcrossScenes)
            {
                // Unity keeps only root objects, so the whole root goes along.
                DontDestroyOnLoad(transform.root.gameObject);
            }

            AwakeOnce();
        }

        protected virtual void Start()
        {
            if (!_isRegistered)
            {
                return;
            }

            StartOnce();
        }

        protected virtual void OnDestroy()
        {
            if (!_isRegistered)
            {
                return;
            }

            _isRegistered = false;
            OnDestroySafe();

            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Runs once, in the Awake of the registered instance.
        /// </summary>
        protected virtual void AwakeOnce()
        {
        }

        /// <summary>
        /// Runs once, in the Start of the registered instance.
        /// </summary>
        protected virtual void StartOnce()
        {
        }

        /// <summary>
        /// Runs when the registered instance is destroyed; never for a discarded duplicate.
        /// </summary>
        protected virtual void OnDestroySafe()
        {
        }

        private bool IsDuplicate()
        {
            T current = _instance;

            if (current == null || ReferenceEquals(current, this))
            {
                return false;
            }

            // A registered instance always wins. One that a lookup found before its Awake wins
            // only if it is about to wake up too (active); an inactive one is replaced.
            return current._isRegistered || current.gameObject.activeInHierarchy;
        }

        private void DiscardDuplicate()
        {
            if (isDebugging)
            {
                Debug.Log($"{typeof(T).Name}: duplicate on '{name}' discarded, keeping '{_instance.name}'.", this);
            }

            // Disabled first, so no OnEnable, Start or Update reaches it before the destroy.
            enabled = false;

            if (KeepAcrossScenes)
            {
                // The copy that came with a reloaded scene goes away as a whole.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
            else
            {
                // Only the component: the object may carry other things the scene needs.
                Destroy(this);
            }
        }
    }
}

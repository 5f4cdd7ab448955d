// Replacement for Atomic.Entities: an entity placed in a scene or prefab; Unity's messages drive its phases.
using System;
using UnityEngine;

namespace Atomic.Entities
{
    /// <summary>
    /// Installs its listed installers in Awake, once; the first Init and Enable come at Start, so every
    /// entity of a scene is installed before any enables. The list holds installer components and
    /// plain serializable installers.
    /// </summary>
    public class MonoEntity : MonoBehaviour, IEntity
    {
        [SerializeReference] private IEntityInstaller[] _installers;

        private Entity _entity;
        private bool _started;

        public bool Installed { get; private set; }

        private Entity Core => _entity ??= new Entity(this, name);

        public string Name => name;
        public int InstanceID => GetInstanceID();

        public void Install()
        {
            if (Installed)
                return;
            Installed = true;
            if (_installers == null)
                return;
            foreach (var installer in _installers)
                installer?.Install(this);
        }

        private void Awake() => Install();

        private void OnEnable()
        {
            if (_started)
                Core.Enable();
        }

        private void Start()
        {
            _started = true;
            Core.Enable();
        }

        private void Update() => Core.Tick(Time.deltaTime);
        private void FixedUpdate() => Core.FixedTick(Time.fixedDeltaTime);
        private void LateUpdate() => Core.LateTick(Time.deltaTime);
        private void OnDisable() => Core.Disable();
        private void OnDestroy() => Core.Dispose();

        public bool HasTag(int key) => Core.HasTag(key);
        public bool AddTag(int key) => Core.AddTag(key);
        public bool DelTag(int key) => Core.DelTag(key);
        public T GetValue<T>(int key) => Core.GetValue<T>(key);
        public bool TryGetValue<T>(int key, out T value) => Core.TryGetValue(key, out value);
        public void AddValue<T>(int key, T value) => Core.AddValue(key, value);
        public void SetValue<T>(int key, T value) => Core.SetValue(key, value);
        public bool HasValue(int key) => Core.HasValue(key);
        public bool DelValue(int key) => Core.DelValue(key);
        public void AddBehaviour(IEntityBehaviour behaviour) => Core.AddBehaviour(behaviour);
        public T AddBehaviour<T>() where T : IEntityBehaviour, new() => Core.AddBehaviour<T>();
        public bool DelBehaviour(IEntityBehaviour behaviour) => Core.DelBehaviour(behaviour);
        public void WhenInit(Action action) => Core.WhenInit(action);
        public void WhenEnable(Action action) => Core.WhenEnable(action);
        public void WhenDisable(Action action) => Core.WhenDisable(action);
        public void WhenDispose(Action action) => Core.WhenDispose(action);
        public void WhenFixedTick(Action<float> action) => Core.WhenFixedTick(action);
    }
}

/*
 * Unity component base that runs the same lifetime phases as the plain base class, from one of two
 * sources. Standing alone, it drives itself from Unity messages: Start calls Init, OnEnable calls
 * Enable, the update messages pass Unity's frame times to the tick phases, and OnDestroy calls
 * Dispose. Once added as a child of another lifetime cycle it is marked managed, and every Unity
 * message returns early so only the parent's calls reach it. Removal clears the mark.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Solbetor.Core {
    /// <summary>
    /// 모노 생명 주기
    /// </summary>
    public abstract class TaltaLorMonoLifetimeCycle : TaltaLorMonoBehaviour,
        ITaltaLorLifetimeCycle,
        ITaltaLorLifetimeInstallCycle,
        ITaltaLorLifetimeEnableCycle,
        ITaltaLorLifetimeInitCycle,
        ITaltaLorLifetimeFixedTickCycle,
        ITaltaLorLifetimeTickCycle,
        ITaltaLorLifetimeLateTickCycle,
        ITaltaLorLifetimeDisableCycle,
        ITaltaLorLifetimeGizmosCycle,
        ITaltaLorLifetimeGizmosSelectedCycle,
        ITaltaLorLifetimeDisposeCycle {
        /// <summary>
        /// Children added here are marked managed, so a child component stops reacting to its own
        /// Unity messages and runs only when this object passes phases down.
        /// </summary>
        readonly TaltaLorLifetimeCycleComposite _composite = new();

        /// <inheritdoc/>
        public IReadOnlyList<ITaltaLorLifetimeCycle> LifetimeCycleChildren =>
            _composite.LifetimeCycleChildren;

        /// <inheritdoc/>
        public void LifetimeCycleChildrenAdd(ITaltaLorLifetimeCycle cycle) {
            _composite.Add(cycle);
            // Runs even when the composite skipped a duplicate, which leaves the child managed
            // either way.
            SetManaged(cycle, true);
        }

        /// <inheritdoc/>
        public void LifetimeCycleChildrenInsert(int index, ITaltaLorLifetimeCycle cycle) {
            _composite.Insert(index, cycle);
            SetManaged(cycle, true);
        }

        /// <inheritdoc/>
        public void LifetimeCycleChildrenRemove(ITaltaLorLifetimeCycle cycle) {
            _composite.Remove(cycle);
            // Clearing the mark hands a child component back to its own Unity messages from its
            // next callback on.
            SetManaged(cycle, false);
        }

        static void SetManaged(ITaltaLorLifetimeCycle cycle, bool value) =>
            cycle.SetLifetimeCycleManaged(value);

        /// <inheritdoc/>
        public void SetLifetimeCycleManaged(bool value) => _lifetimeCycleManaged = value;

        /// <inheritdoc/>
        public virtual void Enable() => _composite.Enable();

        /// <inheritdoc/>
        public virtual void Init() => _composite.Init();

        /// <inheritdoc/>
        public virtual void FixedTick(float fixedDeltaTime) => _composite.FixedTick(fixedDeltaTime);

        /// <inheritdoc/>
        public virtual void Tick(float deltaTime) => _composite.Tick(deltaTime);

        /// <inheritdoc/>
        public virtual void LateTick(float deltaTime) => _composite.LateTick(deltaTime);

        /// <inheritdoc/>
        public virtual void Disable() => _composite.Disable();

        /// <inheritdoc/>
        public virtual void DrawGizmos() => _composite.DrawGizmos();

        /// <inheritdoc/>
        public virtual void DrawGizmosSelected() => _composite.DrawGizmosSelected();

        /// <inheritdoc/>
        public virtual void Dispose() => _composite.Dispose();

        bool _installed = false;

        /// <inheritdoc/>
        public bool IsInstalled => _installed;

        /// <inheritdoc/>
        public virtual void Install() {
            // No Unity message calls Install, so it runs only through a parent's Install or a
            // direct call, and only once.
            if (_installed) {
                return;
            }
            _installed = true;
            _composite.Install();
        }

        /// <summary>
        /// False by default, so a component with no parent runs from Unity messages. A parent sets
        /// it through SetLifetimeCycleManaged.
        /// </summary>
        bool _lifetimeCycleManaged = false;

        // protected 사용x
        private protected virtual void Start() {
            // Skipping while managed keeps Init from running twice, once from Unity and once from
            // the parent.
            if (_lifetimeCycleManaged) {
                return;
            }
            Init();
        }

        // protected 사용x
        private protected virtual void OnEnable() {
            if (_lifetimeCycleManaged) {
                return;
            }
            Enable();
        }

        // protected 사용x
        private protected virtual void FixedUpdate() {
            if (_lifetimeCycleManaged) {
                return;
            }
            FixedTick(Time.fixedDeltaTime);
        }

        // protected 사용x
        private protected virtual void Update() {
            if (_lifetimeCycleManaged) {
                return;
            }
            // The managed check is repeated in each message so a parent-driven component never
            // ticks on its own as well as through the parent's Tick.
            Tick(Time.deltaTime);
        }

        // protected 사용x
        private protected virtual void LateUpdate() {
            if (_lifetimeCycleManaged) {
                return;
            }
            LateTick(Time.deltaTime);
        }

        // protected 사용x
        private protected virtual void OnDisable() {
            if (_lifetimeCycleManaged) {
                return;
            }
            Disable();
        }

        // protected 사용x
        private protected virtual void OnDrawGizmos() {
            if (_lifetimeCycleManaged) {
                return;
            }
            DrawGizmos();
        }

        // protected 사용x
        private protected virtual void OnDrawGizmosSelected() {
            if (_lifetimeCycleManaged) {
                return;
            }
            DrawGizmosSelected();
        }

        // protected 사용x
        private protected virtual void OnDestroy() {
            if (_lifetimeCycleManaged) {
                return;
            }
            // A managed component is not disposed by its own destruction; only the parent's
            // Dispose reaches it.
            Dispose();
        }
    }
}

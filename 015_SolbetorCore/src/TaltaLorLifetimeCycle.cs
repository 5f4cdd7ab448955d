/*
 * Base class for plain, non-component lifetime objects that pass every phase to their own child
 * cycles through a private composite. Subclasses override the virtual phase methods and must call
 * base to keep the children running. Only Install is guarded, so it reaches the children once per
 * instance. Every other phase is passed down each time it is called.
 */
using System;
using System.Collections.Generic;

namespace Solbetor.Core {
    /// <summary>
    /// 생명 주기
    /// </summary>
    [Serializable]
    public abstract class TaltaLorLifetimeCycle :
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
        /// Owns the child list. The LifetimeCycleChildren members add, insert and remove through
        /// it, so duplicate adds are ignored there.
        /// </summary>
        readonly TaltaLorLifetimeCycleComposite _composite = new();

        /// <inheritdoc/>
        public IReadOnlyList<ITaltaLorLifetimeCycle> LifetimeCycleChildren =>
            _composite.LifetimeCycleChildren;

        /// <inheritdoc/>
        public void LifetimeCycleChildrenAdd(ITaltaLorLifetimeCycle cycle) => _composite.Add(cycle);

        /// <inheritdoc/>
        public void LifetimeCycleChildrenInsert(int index, ITaltaLorLifetimeCycle cycle) =>
            _composite.Insert(index, cycle);

        /// <inheritdoc/>
        public void LifetimeCycleChildrenRemove(ITaltaLorLifetimeCycle cycle) => _composite.Remove(cycle);

        /// <summary>
        /// Set before the children are installed and never cleared, so a second Install does
        /// nothing. This holds even for a subclass override that calls base.
        /// </summary>
        bool _installed = false;

        /// <inheritdoc/>
        public bool IsInstalled => _installed;

        /// <inheritdoc/>
        public virtual void Install() {
            if (_installed) {
                return;
            }
            _installed = true;
            // The flag is raised before the composite runs, so a child that calls back into this
            // Install during installation returns at once instead of recursing.
            _composite.Install();
        }

        /// <inheritdoc/>
        public virtual void Init() => _composite.Init();

        /// <inheritdoc/>
        public virtual void Enable() => _composite.Enable();

        /// <inheritdoc/>
        public virtual void Tick(float deltaTime) => _composite.Tick(deltaTime);

        /// <inheritdoc/>
        public virtual void FixedTick(float fixedDeltaTime) => _composite.FixedTick(fixedDeltaTime);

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

        // 플래그 설정할 필요 없음
        /// <inheritdoc/>
        public void SetLifetimeCycleManaged(bool value) { }
    }
}

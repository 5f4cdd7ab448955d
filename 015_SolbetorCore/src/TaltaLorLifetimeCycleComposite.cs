/*
 * Keeps an ordered list of child lifetime cycles and passes each phase call to them by index, from
 * zero up. It tracks no state of its own: guards such as the once-only install live in the classes
 * that own a composite. Children are appended or inserted without duplicates and removed using the
 * list's default equality.
 */
using System.Collections.Generic;

namespace Solbetor.Core {
    /// <summary>
    /// 생명 주기 복합체
    /// </summary>
    public class TaltaLorLifetimeCycleComposite :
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
        /// Order matters: a child at a lower index gets every phase before the children after it.
        /// </summary>
        readonly List<ITaltaLorLifetimeCycle> _children = new();

        /// <inheritdoc/>
        public IReadOnlyList<ITaltaLorLifetimeCycle> LifetimeCycleChildren => _children;

        /// <inheritdoc/>
        public void SetLifetimeCycleManaged(bool value) { }

        /// <summary>
        /// 자식 생명 주기 객체 추가
        /// </summary>
        public void Add(ITaltaLorLifetimeCycle child) {
            // A child already in the list keeps its current position; the call does not move it.
            if (_children.Contains(child)) {
                return;
            }
            _children.Add(child);
        }

        /// <summary>
        /// 특정 인덱스에 자식 생명 주기 객체 삽입
        /// </summary>
        public void Insert(int index, ITaltaLorLifetimeCycle child) {
            // Same duplicate rule as Add. For a new child, index must be from 0 to Count, or
            // List.Insert throws ArgumentOutOfRangeException.
            if (_children.Contains(child)) {
                return;
            }
            _children.Insert(index, child);
        }

        /// <summary>
        /// 자식 생명 주기 객체 제거
        /// </summary>
        public void Remove(ITaltaLorLifetimeCycle child) => _children.Remove(child);


        /// <inheritdoc/>
        public void Enable() {
            // Count is read on each pass, so a child added by another child's Enable is also
            // enabled in this same loop.
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Enable();
            }
        }

        /// <inheritdoc/>
        public void Init() {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Init();
            }
        }

        /// <inheritdoc/>
        public void Tick(float deltaTime) {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Tick(deltaTime);
            }
        }

        /// <inheritdoc/>
        public void FixedTick(float fixedDeltaTime) {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].FixedTick(fixedDeltaTime);
            }
        }

        /// <inheritdoc/>
        public void LateTick(float deltaTime) {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].LateTick(deltaTime);
            }
        }

        /// <inheritdoc/>
        public void Disable() {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Disable();
            }
        }

        /// <inheritdoc/>
        public void DrawGizmos() {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].DrawGizmos();
            }
        }

        /// <inheritdoc/>
        public void DrawGizmosSelected() {
            for (int i = 0; i < _children.Count; i++) {
                _children[i].DrawGizmosSelected();
            }
        }

        /// <inheritdoc/>
        public void Dispose() {
            // Children are disposed but stay in the list, so later phase calls still reach them.
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Dispose();
            }
        }

        /// <inheritdoc/>
        public void Install() {
            // No guard here: each call installs every child again unless the child itself ignores
            // repeats, as the lifetime cycle base classes do.
            for (int i = 0; i < _children.Count; i++) {
                _children[i].Install();
            }
        }
    }
}

/*
 * Keeps an inspector-assigned array of components and a lazily built cycle over it, and keeps the
 * current entry's GameObject as the only active one. Enabling subscribes to the cycle's change
 * event and applies the current entry at once. After that, every change the cycle reports runs
 * ApplyCurrent again, which also raises OnChanged with the new component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorComponentProxyMultiple<T> : TaltaLorComponentProxy<T> where T : Component
    {
        [SerializeField] T[] _list;

        TaltaLorCycle<T> _cycle;

        public event Action<T> OnChanged;

        public T[] List => _list;
        public override T Current => Cycle.Current;

        public TaltaLorCycle<T> Cycle
        {
            get
            {
                // Built on first access starting at index 0, so _list must be filled before then;
                // reassigning _list afterwards does not rebuild the cycle.
                if (_cycle == null)
                    _cycle = new TaltaLorCycle<T>(_list, 0);

                return _cycle;
            }
        }

        public void Next() => Cycle.Next();

        public void Prev() => Cycle.Prev();

        public void Select(string selectName, int defaultIndex)
        {
            Cycle.Select(item => item != null && item.gameObject.name.Equals(selectName), defaultIndex);
        }

        void OnEnable()
        {
            Cycle.OnChanged += OnCycleChanged;

            ApplyCurrent();
        }

        void OnDisable()
        {
            Cycle.OnChanged -= OnCycleChanged;
        }

        void OnCycleChanged(T current, int index)
        {
            ApplyCurrent();
        }

        public void ApplyCurrent()
        {
            T current = Cycle.Current;

            // Only the current item's object stays active, and null entries are skipped; with
            // entries A, B, C and current B, A and C are deactivated.
            Cycle.ForEach(item => { if (item != null) item.gameObject.SetActive(item == current); });

            OnChanged?.Invoke(current);
        }
    }
}

/*
 * Overlap filters: one accepts transforms whose own object carries an IGameEntity component, the
 * other ORs a serialized list of filters.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace Atomic.Game {

    [Serializable]
    public class Ai_FleeIsGameEntityCondition : IAi_OverlapFunction{
        public bool Invoke(Transform transform) {
            return transform.TryGetComponent<IGameEntity>(out _);
        }
    }

    [Serializable]
    public class Ai_OverlapOrComposite : IAi_OverlapFunction {
        [SerializeReference]
        private IAi_OverlapFunction[] conditions;

        public bool Invoke(Transform transform) {
            // Stops at the first filter that accepts; an empty array rejects.
            foreach (var c in conditions) {
                if (c.Invoke(transform)) return true;
            }
            return false;
        }
    }
}

/*
 * Serializable holder for a character's mechanic flags: root, default, melee and ranged sets that
 * change together, plus capability flags that change on their own. Each setter overwrites its
 * fields first and then raises its own event, so listeners read the new values.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    [Serializable]
    public sealed class TaltaLorMechanicFlags : ITaltaLorMechanicFlags
    {
        [SerializeField] private TaltaLorRootMechanicFlags _rootFlags;
        public TaltaLorRootMechanicFlags RootFlags => this._rootFlags;
        
        [SerializeField] private TaltaLorDefaultMechanicFlags _defaultFlags;
        public TaltaLorDefaultMechanicFlags DefaultFlags => this._defaultFlags;
        
        [SerializeField] private TaltaLorMeleeMechanicFlags _meleeFlags;
        public TaltaLorMeleeMechanicFlags MeleeFlags => this._meleeFlags;
        
        [SerializeField] private TaltaLorRangedMechanicFlags _rangedFlags;
        public TaltaLorRangedMechanicFlags RangedFlags => this._rangedFlags;

        // 캐릭터 능력치 (도달 가능한 최대 상태를 정의)
        [SerializeField] private TaltaLorCapabilityMechanicFlags _capabilityFlags;
        public TaltaLorCapabilityMechanicFlags CapabilityFlags => this._capabilityFlags;
        /// <summary>
        /// Raised once per Change, after all four sets are written; capability changes do not raise
        /// it.
        /// </summary>
        public event Action OnChanged;
        public event Action OnCapabilityChanged;
        
        /// <summary>
        /// Called with no argument, this resets capabilities to None and still raises
        /// OnCapabilityChanged.
        /// </summary>
        public void CapabilityChange(TaltaLorCapabilityMechanicFlags value = TaltaLorCapabilityMechanicFlags.None)
        {
            this._capabilityFlags = value;
            OnCapabilityChanged?.Invoke();
        }

        /// <summary>
        /// There is no partial update, so callers must pass back any of the four sets they want
        /// kept.
        /// </summary>
        public void Change(TaltaLorRootMechanicFlags rootFlags, 
            TaltaLorDefaultMechanicFlags defaultFlags, 
            TaltaLorMeleeMechanicFlags meleeFlags,
            TaltaLorRangedMechanicFlags rangedFlags)
        {
            this._rootFlags = rootFlags;
            this._defaultFlags = defaultFlags;
            this._meleeFlags = meleeFlags;
            this._rangedFlags = rangedFlags;
            OnChanged?.Invoke();
        }
    }
}

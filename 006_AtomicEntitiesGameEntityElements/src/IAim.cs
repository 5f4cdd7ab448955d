/*
 * Contract for an aim component: callers push an AimIntent through ApplyIntent and read back the
 * aim state, with OnAimChanged for listeners.
 */
using System;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public interface IAim                               
    {
        event Action OnAimChanged;
        LayerMask LayerMask { get; }
        bool IsAiming { get; }                         
        Vector3 TargetPoint { get; }                   
        Vector3 TargetDirection { get; }              
        void ApplyIntent(AimIntent aimIntent);  
    }
}

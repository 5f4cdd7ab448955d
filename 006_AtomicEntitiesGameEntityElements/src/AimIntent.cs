/*
 * Plain data for one aim request, passed to IAim.ApplyIntent: whether aiming, plus target point
 * and direction.
 */
using UnityEngine;
namespace AtomicEntities.GameEntity.Elements
{
    public struct AimIntent
    {
        public bool IsAiming;
        public Vector3 TargetPoint;
        public Vector3 TargetDirection;
    }
}
